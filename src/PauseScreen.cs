/*
 * Runs the pause menu. Pausing stops audio, shows the menu and freezes the game with
 * Time.timeScale 0, and the player then taps one of two circles to resume or to go to the title.
 * Because scaled time is stopped, every wait and animation after the freeze runs on real time.
 * IsPause and isCountdown together gate input: Update takes menu taps only while paused and before
 * a countdown or exit has started.
 */
using UnityEngine;
using System.Collections;

public class PauseScreen : SingletonMonobehaviour<PauseScreen>
{
	public Camera pauseCamera;
	public UIPanel screen;
	public PSPauseArea pauseBelow;
	public PSPauseArea pauseAbove;
	
	public Animation circleTitleAnim;
	public Animation circleResumeAnim;
	public Animation blackFade;
	
	public SpriteRenderer touchAreaTitle;
	public SpriteRenderer touchAreaResume;
	
	public GameObject waitsText;
	public UILabel numberAbove;
	public UILabel numberBelow;
	public UISprite circleTitle;
	public UISprite circleResume;
	
	private bool canPause;
	[HideInInspector]
	public bool CanPause
	{
		get
		{
			return canPause;
		}
		// Setting it also shows or hides both pause areas' buttons, which resets their
		// double-press state.
		set
		{
			pauseAbove.Display(value);
			pauseBelow.Display(value);
			
			canPause = value;
		}
	}
	
	[HideInInspector]
	public bool IsPause;
	private bool isCountdown;
	
	public bool useTutorialTheme;
	public bool isPauseOneClick;
	
	public bool UseCountdown = true;
	public bool useGameTheme = true;
	
	public Color pauseInnerColor = Color.black;
	public Color pauseOuterColor = Color.white;
	public Color pauseSignColor = Color.white;
	public string pauseSignSpriteName = "PauseIcon";
	
	// Use this for initialization
	void Start ()
	{
		screen.gameObject.SetActive(false);
		if(MatchManager.isAi) waitsText.SetActive(false);
		ShowNumber(string.Empty);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(CanPause && !IsPause)  // OK for pause - now at match
		{
			// The back key goes through the lower button's Click, so it also needs a double press
			// unless isPauseOneClick is set, and it always pauses unreversed.
			if( Application.platform == RuntimePlatform.Android )  // press the hardware back button to pause instead
			{
				if(Input.GetKeyDown(KeyCode.Escape))
				{
					if(pauseBelow.pauseButton.Click())
					{
						Pause(false);
					}
				}
			}
		}
		
		if(IsPause && !isCountdown)  // IsPause but not start the countdown - let touch resume or return
		{
			if(Input.GetMouseButtonDown(0))
			{
				if(InputUtility.IsScreenPositionInSprite(Input.mousePosition, touchAreaResume, pauseCamera))
				{
					StartCoroutine(CRUnPause());
				}
				else if(InputUtility.IsScreenPositionInSprite(Input.mousePosition, touchAreaTitle, pauseCamera))
				{
					StartCoroutine(CRGoToTitle());
				}
			}
		}
		
		
	}
	
	/// <summary>
	/// Uses realtimeSinceStartup so the wait still ends while Time.timeScale is 0, where
	/// WaitForSeconds would not.
	/// </summary>
	IEnumerator WaitForRealSecond(float time)
	{
		float start = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup < start + time)
		{
			yield return null;
		}
	}
	
	IEnumerator CRGoToTitle()
	{
		isCountdown = true;
		SoundEffectPlayer.Instance.PlayClick();
		var ie = CRPlayPushCircle(circleTitleAnim);
		StartCoroutine(ie);
		var fade = CRPlayBlackFade();
		StartCoroutine(fade);
		// Both animations play for 0.35 real seconds and are then stopped where they are; the
		// scene change follows 1.5 seconds later.
		yield return StartCoroutine(WaitForRealSecond(0.35f));
		StopCoroutine(ie);
		StopCoroutine(fade);
		yield return StartCoroutine(WaitForRealSecond(1.5f));
		
		// Time.timeScale persists across scene loads, so it is reset to 1 first.
		Time.timeScale = 1;
		InputUtility.EnableInput();
		SceneTransitionManager.ToTitleScreen();
	}
	
	IEnumerator CRPlayBlackFade()
	{
		float runtime = 0;
		
		blackFade.GetComponent<UISprite>().enabled = true;
		
		blackFade.Stop();
		blackFade.Play("BlackMaskFade");
		// The clip time is set by hand each frame from unscaled time, so the fade advances while
		// the game is frozen. The loop never ends, and the caller must stop it.
		while(true)
		{
			blackFade["BlackMaskFade"].time = runtime;
			yield return null;
			runtime += Time.unscaledDeltaTime;
		}
	}
	
	IEnumerator CRPlayPushCircle(Animation circle)
	{
		float runtime = 0;
		circle.Stop();
		circle.Play("FloatingPush");
		while(true)
		{
			circle["FloatingPush"].time = runtime;
			yield return null;
			runtime += Time.unscaledDeltaTime;
		}
	}
	
	IEnumerator CRPlayFloatingCircle()
	{
		circleTitleAnim.Play("FloatingRandom");
		circleResumeAnim.Play("FloatingRandom");
		while(true)
		{
			// Both circles follow the real clock, with the resume circle 0.5 seconds ahead so they
			// do not move in step.
			circleTitleAnim["FloatingRandom"].time = Time.realtimeSinceStartup;
			circleResumeAnim["FloatingRandom"].time = Time.realtimeSinceStartup + 0.5f;
			yield return null;
		}
	}
	
	public void Pause(bool isReverse)
	{
		// A press again before IsPause is set restarts the pause instead of starting a second one.
		StopCoroutine("CRPause");
		StartCoroutine("CRPause", isReverse);
	}
	
	IEnumerator CRPause(bool isReverse)
	{
		// This wait still runs on scaled time, because timeScale is set to 0 only further down.
		yield return new WaitForSeconds(0.1f);
		ShowNumber(string.Empty);
		IsPause = true;
		isCountdown = false;
		pauseAbove.Display(false);
		pauseBelow.Display(false);
		
		MusicPlayer.Instance.PauseBGM();
		AudioSourceAdapter.StopAllInstances();
		
		yield return new WaitForSeconds(0.06f);
		screen.gameObject.SetActive(true);
		InputUtility.DisableInput();
		Time.timeScale = 0;
		
		// Started by name so that CRUnPause can stop it.
		StartCoroutine("CRPlayFloatingCircle");
		SoundEffectPlayer.Instance.PlayPause();
		
		// A reversed pause rotates the menu and both circles by 180 degrees; otherwise their
		// rotation is reset, which undoes an earlier reversed pause.
		if(isReverse)
		{
			screen.transform.localRotation = Quaternion.Euler(0, 0, 180);
			circleResume.transform.localRotation = Quaternion.Euler(0, 0, 180);
			circleTitle.transform.localRotation = Quaternion.Euler(0, 0, 180);
		}
		else
		{
			screen.transform.localRotation = Quaternion.Euler(0, 0, 0);
			circleResume.transform.localRotation = Quaternion.identity;
			circleTitle.transform.localRotation = Quaternion.identity;
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Against the AI, only the lower label shows the countdown.
	/// </summary>
	void ShowNumber(string number)
	{
		numberBelow.text = number;
		if(!MatchManager.isAi)
		{
			numberAbove.text = number;
		}
		else
		{
			numberAbove.text = string.Empty;
		}
	}
	
	public void UnPause()
	{
		StartCoroutine(CRUnPause());
	}
	
	IEnumerator CRUnPause()
	{
		// Set first so Update ignores further taps on either circle during the press animation and
		// countdown.
		isCountdown = true;
		SoundEffectPlayer.Instance.PlayClick();
		IEnumerator ie = CRPlayPushCircle(circleResumeAnim);
		StartCoroutine(ie);
		yield return StartCoroutine(WaitForRealSecond(0.3f));
		StopCoroutine(ie);
		
		screen.gameObject.SetActive(false);
		StopCoroutine("CRPlayFloatingCircle");
		
		// With the countdown, play resumes about 3.3 real seconds after the tap: 0.3 for the press
		// plus three one-second numbers. Without it, play resumes after 0.3 seconds.
		if(UseCountdown)
		{
			SoundEffectPlayer.Instance.PlayFrogEaten1();
			ShowNumber("3");
			yield return StartCoroutine(WaitForRealSecond(1f));
			SoundEffectPlayer.Instance.PlayFrogEaten2();
			ShowNumber("2");
			yield return StartCoroutine(WaitForRealSecond(1f));
			SoundEffectPlayer.Instance.PlayFrogEaten3();
			ShowNumber("1");
			yield return StartCoroutine(WaitForRealSecond(1f));
		}
		
		ShowNumber(string.Empty);
		IsPause = false;
		pauseAbove.Display(true);
		pauseBelow.Display(true);
		Time.timeScale = 1;
		InputUtility.EnableInput();
		MusicPlayer.Instance.ResumeBGM();
	}
}

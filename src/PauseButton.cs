/*
 * Draws a pause button whose colors are reapplied every frame from the tutorial theme, the fixed
 * PauseScreen colors or the current game's colors. The button needs two presses within againTiming
 * seconds to pause, unless PauseScreen allows one press. Click starts the wait by showing the
 * "again" sprite, and Update ends the wait when its time runs out.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour
{
	public UISprite outer;
	public UISprite inner;
	public UISprite sign;
	public UISprite again;
	
	public Animation pauseAnim;
	
	/// <summary>
	/// 0 means idle; 1 means a first press was made and a second is awaited.
	/// </summary>
	private int status;
	private float againTiming = 0.5f;
	private float rtAgain = 999;
	GameInfo infoFromSceneName;
	
	void Start()
	{
		again.alpha = 0;
		if(MatchManager.CurrentGame == null)  // scene testing
		{
			if(PauseScreen.Instance.useGameTheme)
			{
				// With no current game, the colors come from the GameInfo found by the loaded
				// scene's name.
				infoFromSceneName = GameInfoList.Instance.GetInfoWithName(Application.loadedLevelName);
			}	
		}
	}
	
	void Update()
	{
		if(PauseScreen.Instance.useTutorialTheme)
		{
			if(outer != null)
			{
				outer.color = TutorialModule.Instance.currentTheme.stripColor;
			}
			if(inner != null)
			{
				inner.color = TutorialModule.Instance.currentTheme.highlightColor;
			}
			if(sign != null)
			{
				sign.color = TutorialModule.Instance.currentTheme.smallBarColor;
			}
		}
		else 
		{
			if(!PauseScreen.Instance.useGameTheme)
			{
				if(outer != null)
				{
					outer.color = PauseScreen.Instance.pauseOuterColor;
				}
				if(inner != null)
				{
					inner.color = PauseScreen.Instance.pauseInnerColor;
				}
				if(sign != null)
				{
					sign.color = PauseScreen.Instance.pauseSignColor;
				}
			}
			else
			{
				// Game colors map tertiary to outer, secondary to inner and primary to sign.
				if(MatchManager.CurrentGame != null)
				{
					Color sp = MatchManager.CurrentGame.primaryColor;
					Color ss = MatchManager.CurrentGame.secondaryColor;
					Color st = MatchManager.CurrentGame.tertiaryColor;
					
					if(outer != null)
					{
						outer.color = st;
					}
					
					if(inner != null)
					{
						inner.color = ss;
					}
					
					if(sign != null)
					{
						sign.color = sp;
					}
				}
				else
				{
					Color sp = infoFromSceneName.primaryColor;
					Color ss = infoFromSceneName.secondaryColor;
					Color st = infoFromSceneName.tertiaryColor;
					
					if(outer != null)
					{
						outer.color = st;
					}
					
					if(inner != null)
					{
						inner.color = ss;
					}
					
					if(sign != null)
					{
						sign.color = sp;
					}
				}
			}
		}
		
		if(sign != null)
		{
			sign.spriteName = PauseScreen.Instance.pauseSignSpriteName;
			sign.MakePixelPerfect();
		}
		
		if(status == 1)  // waiting for a second shot. "Again" is shown
		{
			// For example, a first press sets rtAgain to 0. A second press within 0.5 seconds
			// makes Click return true; otherwise this resets status after 0.5 seconds of frame
			// time.
			rtAgain += Time.deltaTime;
			if(rtAgain > againTiming)  // exceed wait time
			{
				status = 0;
				again.alpha = 0;
			}
		}
	}
	
	// Returns true if you should go to pause
	public bool Click()
	{
		pauseAnim.Play();
		SoundEffectPlayer.Instance.PlayClick();
		
		// In one-click mode every press returns true and status stays 0.
		if(status == 1 || PauseScreen.Instance.isPauseOneClick)  // user clicked twice!
		{
			return true;
		}
		else if(status == 0)
		{
			status = 1;
			rtAgain = 0;
			again.alpha = 1;
		}
		return false;
	}
	
	// Instant change
	public void Display(bool show)
	{
		if(!show)
		{
			again.gameObject.SetActive(false);
			outer.gameObject.SetActive(false);
			inner.gameObject.SetActive(false);
			sign.gameObject.SetActive(false);
			
			// Status is reset in both branches, so a half-finished double press is dropped.
			status = 0;
		}
		else 
		{
			again.alpha = 0;
			outer.alpha = 1;
			inner.alpha = 1;
			sign.alpha = 1;
			
			again.gameObject.SetActive(true);
			outer.gameObject.SetActive(true);
			inner.gameObject.SetActive(true);
			sign.gameObject.SetActive(true);
			
			status = 0;
		}
	}
}

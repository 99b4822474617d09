/*
 * Runs one player's side of a rocket-matching round. A silhouette "shooting" rocket with random
 * parts sits beside a template rocket, which RKLogic's pattern makes identical, similar or
 * different. AnswerCorrect fires the rocket when the two match and stuns the player otherwise,
 * while AnswerWrong only rerolls the template. An optional AI coroutine drives the same two calls.
 * Each Hitted call drops one RKSpine, and RKLogic.EndGame runs once none are left. The stopped
 * flag, set by StopLogic, is rechecked after waits so pending coroutines stop acting once the
 * round ends.
 */
using UnityEngine;
using System.Collections;
using System;

public class RKPlayer : MonoBehaviour 
{
	const float rocketAppearDelay = 0.5f;
	const float wrongStunDelay = 0.7f;
	const float beforeShootingDelay = 0.3f;
	const float shootingDelay = 0.7f;
	const int losesPerHit = 1;
	
	public RKSpine[] allSpines;
	
	public RKRocket templateRocket;
	public RKRocket shootingRocket;
	public Transform shootingBeginPosition;
	
	RKLogic logicBackRef;
	int index;
	
	public RKButton[] buttons;
	public int playerId;
	
	public Animation wrongMark;
	
	public FXAnimation nice;
	public FXAnimation correctLight;
	
	int life;
	
	bool ai;
	
	IEnumerator spawnTemplateEnumerator;
	IEnumerator wrongStunEnumerator;
	
	bool stopped;
	
	/// <summary>
	/// Set by DisableAllButtons even for AI players, so the AI routine also pauses during shooting
	/// and stun.
	/// </summary>
	bool buttonDisabled;

	public void Start() 
	{
		// Buttons stay disabled until RunLogic begins a round.
		DisableAllButtons();
	}
	
	#region ai
	static AiValue selectDelay = new AiValue(0.6f, 0.40f, 0.25f, 0.30f, 0.30f, 0.40f);
	static AiValue pressingDelay = new AiValue(0.9f, 0.55f, 0.50f, 0.30f, 0.30f, 0.0f);
	static AiValue overlookRate = new AiValue(0.55f, 0.35f, 0.0f);
	static AiValue badEyeRate = new AiValue(0.75f, 0.5f, 0.0f);
	
	/// <summary>
	/// Marks this player as AI-driven and hides its buttons; the AI coroutine itself starts in
	/// RunLogic only if MatchManager.isAi is also set.
	/// </summary>
	public void AiUi()
	{
		ai = true;
		foreach(RKButton button in buttons)
		{
			button.gameObject.SetActive(false);
		}
	}
	
	IEnumerator AiRoutine()
	{
		bool previouslyMissed = false;
		bool previouslyOverlooked = false;
		while(true)
		{
			yield return new WaitForSeconds(selectDelay.value);
			if(!buttonDisabled && !stopped)
			{
				// An identical pair is normally confirmed, but with overlookRate chance it is
				// rejected; previouslyOverlooked stops this from happening twice in a row.
				if(templateRocket.CompareRocket(shootingRocket))
				{
					if(!previouslyOverlooked && UnityEngine.Random.value < overlookRate.value)
					{ 
						AnswerWrong();
						previouslyOverlooked = true;
					}
					else
					{
						yield return new WaitForSeconds(pressingDelay.value);
						AnswerCorrect();
						previouslyOverlooked = false;
					}
				}
				else if(templateRocket.IsSimilar(shootingRocket))
				{
					// A similar pair is normally rejected, but with badEyeRate chance it is
					// confirmed, which ends in a stun; previouslyMissed stops this from happening
					// on two similar pairs in a row.
					if(!previouslyMissed && UnityEngine.Random.value < badEyeRate.value)
					{
						yield return new WaitForSeconds(pressingDelay.value);
						AnswerCorrect();
						previouslyMissed = true;
					}
					else
					{
						AnswerWrong();
						previouslyMissed = false;
					}
				}
				else
				{
					// Pairs that are neither identical nor similar are always rejected.
					AnswerWrong();
				}
			}
		}
	}
	#endregion
	
	public void RunLogic(RKLogic logic)
	{
		stopped = false;
		// One life per spine, so with three spines the third Hitted call ends the game.
		life = allSpines.Length;
		logicBackRef = logic;
		// The shooting rocket must be spawned first because SpawnTemplate builds the template from
		// its parts.
		SpawnShooting();
		SpawnTemplate();
		EnableAllButtons();
		
		if(MatchManager.isAi && ai)
			StartCoroutine(AiRoutine());
	}
	
	public void StopLogic()
	{
		stopped = true;
		DisableAllButtons();
		templateRocket.Hide();
		shootingRocket.Hide();
	}
	
	public void AnswerCorrect()
	{ 		
		if(stopped) return;
	
		SoundEffectPlayer.Instance.PlayLidOpen3();	
		// Only an exact match fires; pressing on a similar or different pair stuns instead.
		if(templateRocket.CompareRocket(shootingRocket))
		{
			if(!MatchManager.isAi)
			{
				correctLight.Play();
				nice.Play();
			}
			SoundEffectPlayer.Instance.PlaySwipeBomb2();
			if(playerId == 1) 	SoundEffectPlayer.Instance.PlaySunScore1();
			else				SoundEffectPlayer.Instance.PlaySunScore2();
			StartCoroutine(ShootingRoutine());
		}
		else
		{
			WrongStun();
		}
	}
	
	IEnumerator ShootingRoutine()
	{
		DisableAllButtons();
		CheerShoot();
		templateRocket.Hide();
		shootingRocket.MakeColor();
		shootingRocket.Bounce();
		yield return new WaitForSeconds(beforeShootingDelay);
		// Rechecking stopped after each wait keeps a round that ended mid-shot from re-enabling
		// buttons or spawning new rockets.
		if(stopped) yield break;
		shootingRocket.Shoot();		
		SoundEffectPlayer.Instance.PlayNoiseHit(); SoundEffectPlayer.Instance.PlaySoftBomb();
		yield return new WaitForSeconds(shootingDelay);
		if(stopped) yield break;
		EnableAllButtons();
		Normal();
		templateRocket.Show();
		SpawnShooting();
		SpawnTemplate();
	}
	
	public void AnswerWrong()
	{ 	
		if(stopped) return;
		
		SoundEffectPlayer.Instance.PlayLidOpen3();
		SoundEffectPlayer.Instance.PlayFlowerDrop(); 
		// A reject costs nothing but a new template, built from the next pattern entry against the
		// same shooting rocket.
		SpawnTemplate();
	}
	
	void WrongStun()
	{
		StartCoroutine(WrongStunRoutine());
	}
	
	IEnumerator WrongStunRoutine()
	{		
		Wrong();
		DisableAllButtons();
		
		wrongMark.gameObject.SetActive(true);
		wrongMark.Play();
		
		SoundEffectPlayer.Instance.PlayWrong();
		
		yield return new WaitForSeconds(wrongStunDelay);
		
		// The mood and wrong mark are reset even after a stop; only re-enabling the buttons
		// depends on the round still running.
		Normal();
		wrongMark.gameObject.SetActive(false);
		wrongMark.Stop();
		if(stopped) yield break;
		EnableAllButtons();
	}

	#region animMethods
	void DisableAllButtons()
	{
		buttonDisabled = true;
		if(ai)	return;
		foreach(RKButton button in buttons)
		{
			button.Disable();
		}
	}	

	void EnableAllButtons()
	{
		buttonDisabled = false;
		if(ai) return;
		// Returning when stopped keeps a late coroutine from undoing StopLogic's disable.
		if(stopped) return;
		foreach(RKButton button in buttons)
		{
			button.Enable();
		}
	}
	#endregion
	
	void SpawnTemplate()
	{
		if(stopped) return;
		templateRocket.Show();
		// index advances on every template spawn, including rerolls after a reject, so each spawn
		// reads the next pattern entry.
		if(logicBackRef.GetRocketPattern(index))
		{
			templateRocket.Match(shootingRocket);
		}
		else if(logicBackRef.GetAmbiguityPattern(index))
		{
			templateRocket.RandomizeSimilar(shootingRocket);
		}
		else
		{
			templateRocket.RandomizeAvoid(shootingRocket);
		}
		templateRocket.Bounce();
		index++;
	}	
	
	void SpawnShooting()
	{
		if(stopped) return;
		shootingRocket.transform.position = shootingBeginPosition.position;
		shootingRocket.Show();
		shootingRocket.RemoveSpeed();
		shootingRocket.Randomize();
		shootingRocket.MakeSilhouette();
		shootingRocket.Bounce();
	}
	
	public void Hitted()
	{
		foreach(RKSpine rks in allSpines)
		{
			// Drops only the first spine still standing.
			if(!rks.isDroppedDown) 
			{ 
				rks.DropDown(); 
				break; 
			}
		}
		life--;
		if(life <= 0)
			logicBackRef.EndGame(playerId);
	}
	
	IEnumerator moodRoutine;
	
	public void Yay()
	{
		// Stopping the previous routine keeps a slower staggered cascade from overwriting a newer
		// mood partway through.
		if(moodRoutine!=null) StopCoroutine(moodRoutine);
		moodRoutine = GradualPlayRoutine(1);
		StartCoroutine(moodRoutine);
	}
	
	public void CheerShoot()
	{
		if(moodRoutine!=null) StopCoroutine(moodRoutine);
		moodRoutine = GradualPlayRoutine(2);
		StartCoroutine(moodRoutine);
	}
	
	public void Normal()
	{
		if(moodRoutine!=null) StopCoroutine(moodRoutine);
		moodRoutine = GradualPlayRoutine(3);
		StartCoroutine(moodRoutine);
	}
	
	public void Wrong()
	{
		if(moodRoutine!=null) StopCoroutine(moodRoutine);
		moodRoutine = GradualPlayRoutine(4);
		StartCoroutine(moodRoutine);
	}
	
	IEnumerator GradualPlayRoutine(int mood)
	{
		// Waits one frame before touching the spines. Moods 1 and 3 then stagger the spines by
		// 0.05 to 0.12 seconds each, while 2 and 4 reach all of them at once. Spines already
		// dropped are skipped.
		yield return null;
		foreach(RKSpine rks in allSpines)
		{
			if(!rks.isDroppedDown) 
			{ 				
				if(mood == 1)
				{
					rks.Yay();
					yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.12f));
				}	
				else if(mood == 2)
				{
					rks.CheerShoot();
				} 
				else if(mood == 3)
				{
					rks.Normal();
					yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.12f));
				} 
				else
				{
					rks.Wrong();
				}
				
			}
		}
	}
}

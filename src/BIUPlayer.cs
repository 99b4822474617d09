/*
 * Holds one side's balloon air and turns it into scale, shake and button state. While Normal, air
 * leaks every frame but never drops below a floor that ratchets up to 20 and then 40 once air
 * passes them, and shaking starts at 40. BIULogic moves the player between states: a winner's
 * balloon deflates fast to zero, while a loser's air stops changing.
 */
using UnityEngine;
using System.Collections;

public enum BIUPlayerState
{
	Normal,
	WaitWin,
	WaitLose
}

public class BIUPlayer : MonoBehaviour 
{
	public float air;
	public float airMin;

	public float airBlow = 1f;
	//	1 == 30 초에 60 을 채우는 값.
	public float airLeakFactor = 1f;
	
	public BIUPlayerState state;

	public GameObject balloonSprite;
	public BIUSpine spine;
	public SendMessageWhenPressed blowButton;

	public bool isAI;

	bool isBlink = false;
	bool isShake = false;

	float posY;

	float shakeVal = 0.035f;

	// Use this for initialization
	void Start ()
	{
		posY = balloonSprite.transform.position.y;
	}

	// Update is called once per frame
	void Update ()
	{
		if (state == BIUPlayerState.Normal)
		{
			air -= airLeakCalc(air, Time.deltaTime);

			// Example: with airMin at 20, reaching 41 raises the floor to 40, so leaking then
			// stops at 40 rather than 20.
			if (air < airMin)
			{
				air = airMin;
			}

			if(air > 40f && airMin < 40f){
				airMin = 40f;
			}else if(air > 20f && airMin < 20f){
				airMin = 20f;
			}

			if (air >= 50){
				if(!isBlink){
					StartCoroutine("Blinking");
					isBlink = true;
				}
			}else {
				if(isBlink){
					StopCoroutine("Blinking");
					isBlink = false;
				}
			}

			if(air >= 40){
				if(!isShake){
					StartCoroutine("Shaking");
					isShake = true;
				}
			}else{
				if(isShake){
					StopCoroutine("Shaking");
					// Restores the height saved in Start so that stopping mid-shake does not leave
					// the balloon offset.
					balloonSprite.transform.position = new Vector3(balloonSprite.transform.position.x, posY, balloonSprite.transform.position.z);
					isShake = false;
				}
			}
		}
		else if (state == BIUPlayerState.WaitWin)
		{
			airMin = 0f;
			// A winner leaks 15 times faster with no floor, 30 air per second, so a full 60
			// empties in two seconds.
			airLeakFactor = 15f;

			air -= airLeakCalc(air, Time.deltaTime);
			
			if (air < airMin)
			{
				air = airMin;
			}
			
			spine.StartWaitPump1();
		}
	}

	IEnumerator Blinking(){
		while(true){
			yield return new WaitForSeconds(0.05f);
			yield return new WaitForSeconds(0.05f);
		}
	}

	IEnumerator Shaking(){
		while(true){
			balloonSprite.transform.position = new Vector3(balloonSprite.transform.position.x, balloonSprite.transform.position.y + shakeVal, balloonSprite.transform.position.z);
			yield return new WaitForSeconds(0.03f);
			balloonSprite.transform.position = new Vector3(balloonSprite.transform.position.x, balloonSprite.transform.position.y - shakeVal, balloonSprite.transform.position.z);
			yield return new WaitForSeconds(0.03f);
		}
	}

	public void PlaySpineBlow()
	{
		if(air >= 40){
			spine.AddPump3();
		} else if(air >= 20){
			spine.AddPump2();
		} else{
			spine.AddPump1();
		}
	}

	public void BlowBalloon()
	{
		if (state == BIUPlayerState.Normal)
		{
			SoundEffectPlayer.Instance.PlayBlow(OptionVariables.soundFXVolume);
			air += airBlow;

			UpdateBalloon();
		}
	}

	public void DisableButtonWin()
	{
		state = BIUPlayerState.WaitWin;
		blowButton.renderer.enabled = false;
		blowButton.DisableButton();
	}

	public void DisableButtonLose()
	{
		state = BIUPlayerState.WaitLose;
		blowButton.renderer.enabled = false;
		blowButton.DisableButton();
	}

	public void EnableButton()
	{
		state = BIUPlayerState.Normal;
		// AI players enter Normal without the touch button being shown or enabled.
		if (!isAI) {
			blowButton.renderer.enabled = true;
			blowButton.EnableButton();
		}
	}

	public void UpdateBalloon()
	{
		balloonSprite.transform.localScale = airToScale(air);
	}

	float airLeakCalc(float air, float dt)
	{
		// The leak is linear in time and ignores the air passed in: 2 per second times
		// airLeakFactor.
		return dt * 2f * airLeakFactor;
	}

	Vector3 airToScale(float air)
	{
		float baseScale = 1.7f;

		if(air >= 50f){
			return new Vector3(baseScale, baseScale);
		} else{
			// The constants cancel to sqrt(air/50), so scale grows from 1 when empty to 1.7 at 50;
			// for example, air 12.5 gives 1 + 0.7 * 0.5 = 1.35.
			float scale = Mathf.Sqrt((air*3)/(4*Mathf.PI)) / Mathf.Sqrt((50f*3)/(4*Mathf.PI)) * (baseScale-1f) + 1f;
			return new Vector3(scale, scale);
		}
	}

	public void PlayerDisappearCall(){
		StartCoroutine(PlayerDisappear());
	}

	public bool IsPlayable()
	{
		return state == BIUPlayerState.Normal && BIULogic.Instance.state == BIULogicState.Playing;
	}

	IEnumerator PlayerDisappear(){
		// 25 toggles 0.06 seconds apart blink the balloon's first child for 1.5 seconds, leaving
		// it in the opposite state from where it began.
		for(int i=0; i<25; i++){
			balloonSprite.transform.GetChild(0).renderer.enabled = !balloonSprite.transform.GetChild(0).renderer.enabled;
			yield return new WaitForSeconds(0.06f);
		}
	}
}

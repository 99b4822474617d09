/*
 * Polls every frame, starting from Awake, for a touch that begins on this sprite. On such a touch
 * it plays the start effects, blocks input for one second and then calls
 * MatchManager.BeginMatch(false, false).
 */
using UnityEngine;
using System.Collections;

public class TwoPlayerButton : MonoBehaviour
{
	private SpriteRenderer sr;
	public Animation push;
	public Animation pulse;
	
	public Animation a;
	public Animation[] others;
	public Animation stop;
	
	public GameObject[] turnOffs;
	
	void Awake()
	{
		sr = GetComponent<SpriteRenderer>();
		StartCoroutine(UpdateRoutine());
	}
	
	IEnumerator UpdateRoutine()
	{
		while(true)
		{
			if(InputUtility.GetTouchStateInSprite(sr) == TouchState.Began)
			{
				foreach(GameObject g in turnOffs) g.SetActive(false);
				
				// Rewinds every clip state of a to time 0.
				foreach( AnimationState ast in a )
				{
					ast.time = 0;
				}
				SoundEffectPlayer.Instance.PlayGameStart();
				if(MusicPlayer.Instance != null) MusicPlayer.Instance.FadeOut();
				stop.Stop();
				// Scaling to zero hides stop once its animation is halted.
				stop.transform.localScale = Vector3.zero;
				push.Play("PlayStylePress");
				pulse.Play("CrystalPulse");
				foreach(Animation other in others) other.Play("ButtonShrink");
				Debug.Log("Starting 2P");
				InputUtility.DisableInput();
				CameraControl.Instance.FlashOnce(1f);
				yield return new WaitForSeconds(1f);
				InputUtility.EnableInput();
				MatchManager.BeginMatch(false, false);
			}
			yield return null;
		}
	}
}

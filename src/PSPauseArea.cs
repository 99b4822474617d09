/*
 * Turns a touch that begins inside touchArea into a press on its PauseButton, and asks PauseScreen
 * to pause with isReverse when the button says the press should pause.
 */
using UnityEngine;

public class PSPauseArea : MonoBehaviour
{
	public Camera pauseCamera;
	public SpriteRenderer touchArea;
	public bool isReverse;
	public PauseButton pauseButton;
	
	void Start ()
	{
		// Against the AI the reversed area is off: its button is hidden here and Update returns
		// early.
		if(isReverse && MatchManager.isAi)
		{
			pauseButton.gameObject.SetActive(false);
		}
	}
	
	void Update ()
	{
		if(isReverse && MatchManager.isAi) return;
		
		if(PauseScreen.Instance.CanPause && !PauseScreen.Instance.IsPause)
		{
			foreach(Touch t in Input.touches)
			{
				if(InputUtility.IsScreenPositionInSprite(t.position, touchArea, pauseCamera) && t.phase == TouchPhase.Began)
				{
					if(TutorialModule.Instance != null)
					{
						TutorialModule.Instance.FlagClickPauseButton(isReverse);
					}
					
					if(pauseButton.Click())
					{
						PauseScreen.Instance.Pause(isReverse);
					}
					
					// Only the first matching touch is handled in a frame.
					break;
				}
			}
		}
	}
	
	public void Display(bool show)
	{
		pauseButton.Display(show);
	}
}

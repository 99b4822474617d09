/*
 * A button that opens its link: when a touch starts on its sprite, it plays a click and the press
 * animation, then disables input for 0.4 s so the animation can play and no further touches
 * register. Only then does it open the link and re-enable input.
 */
using UnityEngine;
using System.Collections;

public class LinkButton : MonoBehaviour {

    public Animation pressAnimation;
    public string animationName;
    public string link;

    private SpriteRenderer sr;
	// Use this for initialization
	void Awake ()
    {
        sr = GetComponent<SpriteRenderer>();
        StartCoroutine(UpdateRoutine());
	}
	
	IEnumerator UpdateRoutine () {
        while (true)
        {
            if (InputUtility.GetTouchStateInSprite(sr) == TouchState.Start)
            {
                SoundEffectPlayer.Instance.PlayClick(555f);
                pressAnimation.Play(animationName);
                InputUtility.DisableInput();
                
                yield return new WaitForSeconds(0.4f);
                
                Application.OpenURL(link);
                
                InputUtility.EnableInput();
            }

            yield return null;
        }
	}
}

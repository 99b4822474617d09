/*
 * A button that only gives feedback: each frame it checks for a touch starting on its sprite and
 * then plays a click sound and the press animation, with no other action.
 */
using UnityEngine;
using System.Collections;

public class DisabledButton : MonoBehaviour {

    public Animation pressAnimation;
    public string animationName;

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
                SoundEffectPlayer.Instance.PlayLidOpen1(0.5f);

                pressAnimation.Play(animationName);
            }

            yield return null;
        }
	}
}

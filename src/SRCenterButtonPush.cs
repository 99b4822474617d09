/*
 * Checks every frame for a touch-down on its own sprite. On a touch it restarts the press
 * animation, fires the SRCenterButton event and plays a click.
 */
using UnityEngine;
using System.Collections;

public class SRCenterButtonPush : MonoBehaviour
{
    SpriteRenderer sr;

    public Animation ani;

	void Start()
    {
        sr = GetComponent<SpriteRenderer>();

        StartCoroutine(UpdateRoutine());	
	}

    IEnumerator UpdateRoutine()
    {
        while (true)
        {
            if (InputUtility.GetTouchStateInSprite(sr) == TouchState.DOWN)
            {
                // Stopping before playing restarts the animation from its beginning on quick
                // repeated taps.
                ani.Stop();
                ani.Play();

                SRCenterButton.Instance.RunEvent();

                SoundEffectPlayer.Instance.PlayClick();
            }

            yield return null;
        }
    }
}

using UnityEngine;

/// <summary>
/// This class contains many helper functions about UI.
/// </summary>
public class Tools : MonoBehaviour 
{
	/* This function forwards the specified animation of Animation component fast.
	 * Set input animationName to empty string to skip animation fast for all of them.
	 */
    public static void FastForwardAnimation(Animation a, string animationName = "")
    {
        // An empty name speeds up every state. Otherwise the state with that name must exist, or
        // the index lookup fails.
        if (animationName == string.Empty)
        {
            foreach (AnimationState state in a)
                state.speed = 10.0f;
        }
        else
        {
            // Ten times normal speed. The change stays on the state after this call.
            a[animationName].speed = 10.0f;
        }
        
        // If the animation is not playing, the object is switched on and playback is started, so
        // the speed-up takes effect at once.
        if (!a.isPlaying)
        {
            a.gameObject.SetActive(true);
            if (animationName == string.Empty)
                a.Play();
            else
                a.Play(animationName);
        }
    }

}

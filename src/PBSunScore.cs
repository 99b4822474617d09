/*
 * Plays the sun's clips from the score. Scores of 0 or less do nothing. A score of 1 plays the
 * rise and wiggle clips together. A higher score plays SunBig followed by the score minus one, so
 * a score of 3 plays SunBig2.
 */
using UnityEngine;

public class PBSunScore : MonoBehaviour
{
#region Parameters
    const string wiggleAnimationName = "SunWiggle";
    const string riseAnimationName = "SunRise";
    const string bigAnimationName = "SunBig";

    Animation ani;
#endregion

#region Implementation
    void Start()
    {
        ani = animation;

        // The wiggle sits on a lower layer and every state gets weight 0.5, so the wiggle blends
        // under the rise.
        ani[wiggleAnimationName].layer = -1;
        foreach (AnimationState state in ani)
        {
            state.weight = 0.5f;
        }

        Vector3 pos = transform.position;
        pos.y = 3;
        transform.position = pos;
    }

    public void Scored(int presentScore)
    {
        if (presentScore <= 0)
        {
            return;
        }
        if (presentScore == 1)
        {
            ani.PlayQueued(riseAnimationName, QueueMode.PlayNow);
            ani.PlayQueued(wiggleAnimationName, QueueMode.PlayNow);
        }
        else
        {
            ani.Play(bigAnimationName + (presentScore - 1));
        }
    }

    public void StopAnimation()
    {
        ani.Stop();
    }
#endregion
}

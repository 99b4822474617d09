/*
 * Base class for Spine-driven objects. It caches the SkeletonAnimation in Start and lets
 * subclasses set its speed, replace the animation on track 0, or queue one after it with no added
 * delay.
 */
using UnityEngine;

public class BaseSpine : MonoBehaviour
{
    private SkeletonAnimation skel;
    private Vector3 rememberScale;
    private Vector3 rememberPosition;

    private void Start()
    {
        this.skel = base.GetComponent<SkeletonAnimation>();
        this.rememberScale = base.transform.localScale;
        this.rememberPosition = base.transform.position;
    }

    protected float timeScale
    {
        set
        {
            this.skel.timeScale = value;
        }
    }

    protected void PlaySpine(string name, bool loop)
    {
        this.skel.state.SetAnimation(0, name, loop);
    }

    protected void QueueSpine(string name, bool loop)
    {
        this.skel.state.AddAnimation(0, name, loop, 0f);
    }
}

/*
 * Plays one named clip on the object's Animation component, either by itself at start (optionally
 * after a delay) or when Play is called, starting partway through the clip. Play depends on Start
 * having cached the component first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationPlayer : MonoBehaviour
{
    public string animationName;
    public bool playAutomatically;
    public bool randomStartPosition;
    [Range(0.0f, 1.0f)]
    public float startPosistion;
    public float waitSecondBeforePlay;
    private Animation animation;

    private void Start()
    {
        this.animation = base.GetComponent<Animation>();
        if (this.playAutomatically)
        {
            // A delay of zero or less plays at once, without starting a coroutine.
            if (this.waitSecondBeforePlay > 0f)
            {
                base.StartCoroutine(this.CRPlay(this.waitSecondBeforePlay));
            }
            else
            {
                this.Play();
            }
        }
    }

    private IEnumerator CRPlay(float second)
    {
        yield return new WaitForSeconds(second);
        this.Play();
    }

    public void Play()
    {
        // The start point is a fraction of the clip length: for a 2 second clip with
        // startPosistion 0.25, playback begins at 0.5 seconds. With randomStartPosition set, the
        // fraction is drawn from [0, 1] and startPosistion is ignored.
        float startAt = !this.randomStartPosition ? this.startPosistion : UnityEngine.Random.Range(0f, 1f);
        this.animation[this.animationName].time = this.animation[this.animationName].length * startAt;
        this.animation.Play(this.animationName);
    }

    public void Stop()
    {
        this.animation.Stop();
    }
}

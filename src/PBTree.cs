/*
 * Controls a tree's Animation. It wiggles from Start. Crash stops every clip after one to two
 * crash lengths. Bounce starts after a random delay of up to 0.04 s.
 */
using UnityEngine;
using System.Collections;

public class PBTree : MonoBehaviour
{
    const string wiggleName = "TreeWiggle";
    const string crashName = "TreeCrash";
    const string bounceName = "TreeBounce";
    Animation ani;
    void Start()
    {
        ani = animation;

        ani[bounceName].layer = -1;
        foreach (AnimationState state in ani)
        {
            state.weight = 0.5f;
        }
        Wiggle();
    }

    public void Wiggle()
    {
        // A random start time keeps trees that begin together from wiggling in step.
        ani[wiggleName].time = Random.Range(0f, ani[wiggleName].length);
        ani.Play(wiggleName);
    }

    public void Crash()
    {
        ani.Play(crashName);
        StartCoroutine(AnimationStop());
    }

    public void Bounce()
    {
        StartCoroutine(BounceRoutine());
    }
    IEnumerator BounceRoutine()
    {
        yield return new WaitForSeconds(Random.Range(0.0f, 0.04f));
        ani.Play(bounceName);
    }
    IEnumerator AnimationStop()
    {
        float len = ani[crashName].length;
        yield return new WaitForSeconds(Random.Range(len, len * 2));
        ani.Stop();
    }
}

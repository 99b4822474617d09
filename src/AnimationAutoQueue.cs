/*
 * Shrinks its object to zero scale on start and waits waitForSeconds. It then plays the clips in
 * queue back to back on the legacy Animation component and queues endingLoop last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationAutoQueue : MonoBehaviour
{
    [Range(0.0f, 3.0f)]
    public float waitForSeconds;
    public string[] queue;
    public string endingLoop;

    private void Start()
    {
        base.StartCoroutine(this.StartRoutine());
    }

    private IEnumerator StartRoutine()
    {
        base.transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(this.waitForSeconds);
        Animation ani = base.animation;
        for (int i = 0; i < this.queue.Length; i++)
        {
            // Only the first clip is started with Play, so it replaces whatever is running; each
            // later clip waits its turn.
            if (i == 0)
            {
                ani.Play(this.queue[i]);
            }
            else
            {
                ani.PlayQueued(this.queue[i]);
            }
        }
        ani.PlayQueued(this.endingLoop);
    }
}

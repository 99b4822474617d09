/*
 * Drifts a cloud sideways in small steps and wraps it to the far side, while a bubbly animation
 * plays on layer -1 with every state weighted 0.5; Stop halts both the animation and the movement.
 */
using UnityEngine;
using System.Collections;

public class PBCloud : MonoBehaviour {

    private const string moveName = "CloudMove";
    private const string bubblyName = "CloudBubbly";
    private Animation ani;
    private Transform t;

    public bool toRight = false;

    private float moveSpeed = 0.03f;
    private float moveFreq = 0.14f;

    private float boundary = 5.3f;

    private void Start() {
        ani = animation;
        t = transform;

        ani[bubblyName].layer = -1;

        foreach ( AnimationState a in ani ) {
            a.weight = 0.5f;
        }

        BeginFloat();
    }

    public void Stop() {
        ani.Stop();
        StopAllCoroutines();
    }

    public void BeginFloat() {
        ani[moveName].time = Random.Range(0, ani[moveName].length);
        ani[moveName].speed = Random.Range(0.8f, 1f);
        ani.Play(bubblyName);

        StartCoroutine(MoveRoutine());
    }

    IEnumerator MoveRoutine() {
        // toRight makes the speed and boundary negative here, the same on every run.
        if ( toRight ) {
            moveSpeed = -Mathf.Abs(moveSpeed);
            boundary = -Mathf.Abs(boundary);
        }

        while ( true ) {
            yield return new WaitForSeconds(moveFreq);
            Vector3 v = t.position;
            v.x -= moveSpeed;

            // By default x drops by 0.03 every 0.14s and jumps back to 5.3 once below -5.3; with
            // toRight both signs flip, so x rises and jumps to -5.3 once above 5.3.
            if ( (v.x < -boundary && !toRight) || (v.x > -boundary && toRight) ) {
                v.x = boundary;
            }

            t.position = v;
        }
    }
}

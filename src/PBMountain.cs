/*
 * Collapse plays the Animation after a random delay of up to 0.1 s, so mountains started together
 * fall out of step. Reset stops it and returns the object to local zero.
 */
using UnityEngine;
using System.Collections;

public class PBMountain : MonoBehaviour
{
    private Animation ani;
    private Transform t;
    void Start()
    {
        ani = animation;
        t = transform;
    }

    public void Reset()
    {
        ani.Stop();
        t.localPosition = Vector3.zero;
    }
    public void Collapse()
    {
        StartCoroutine(PlayRoutine());
    }

    IEnumerator PlayRoutine()
    {
        yield return new WaitForSeconds(Random.Range(0.0f, 0.1f));
        ani.Play();
    }
}

using UnityEngine;
using System.Collections;

/// <summary>
/// A visual effect placed in the scene: Play moves it where it is wanted, turns it towards the
/// upper player, mirrors and scales it, waits delayBeforePlay, then shows it and plays the
/// animations and particles it holds. Stop stops and hides it.
/// </summary>
public class FXAnimation : MonoBehaviour
{
    public float delayBeforePlay { get; set; }

    private Vector3 baseScale;
    private bool hasBaseScale;

    public void Play()
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(PlayAfterDelay());
    }

    public void Play(Vector3 position, bool isUpper = false, bool isFlip = false, bool arg4 = false, Vector3? scale = null)
    {
        if (!hasBaseScale)
        {
            baseScale = transform.localScale;
            hasBaseScale = true;
        }
        transform.position = position;
        // The upper player sees the screen turned 180 degrees.
        transform.rotation = isUpper ? Quaternion.Euler(0f, 0f, 180f) : Quaternion.identity;
        Vector3 s = scale ?? baseScale;
        s.x = isFlip ? -Mathf.Abs(s.x) : Mathf.Abs(s.x);
        transform.localScale = s;
        Play();
    }

    public void Stop()
    {
        StopAllCoroutines();
        foreach (Animation a in GetComponentsInChildren<Animation>())
        {
            a.Stop();
        }
        foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
        {
            p.Stop();
        }
        gameObject.SetActive(false);
    }

    private IEnumerator PlayAfterDelay()
    {
        if (delayBeforePlay > 0f)
        {
            Show(false);
            yield return new WaitForSeconds(delayBeforePlay);
        }
        Show(true);
        yield return StartCoroutine(PlayRoutine());
    }

    private void Show(bool visible)
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            r.enabled = visible;
        }
    }

    protected virtual IEnumerator PlayRoutine()
    {
        foreach (Animation a in GetComponentsInChildren<Animation>())
        {
            a.Stop();
            a.Play();
        }
        foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
        {
            p.Play();
        }
        yield break;
    }
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the background music on the AudioSource of the MusicPlayer's object: one looping main
/// track at a time, loaded from Resources by path.
/// </summary>
public class BgmPlayer : MonoBehaviour
{
    const float fadeTime = 1f;

    private AudioSource source;
    private string mainPath;

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Starts the track at resourcePath, looping; the track already playing goes on.
    /// </summary>
    public void PlayMain(string resourcePath)
    {
        if (mainPath == resourcePath && source.isPlaying)
        {
            return;
        }
        StopAllCoroutines();
        mainPath = resourcePath;
        AudioClip clip = Resources.Load(resourcePath) as AudioClip;
        // The music is missing art: a blank clip named by its path stands in for it.
        source.clip = clip != null ? clip : AudioClip.Placeholder(resourcePath);
        source.loop = true;
        source.volume = 1f;
        source.Play();
    }

    public void StopMain()
    {
        StopAllCoroutines();
        source.Stop();
        mainPath = null;
    }

    public void StopMainFade()
    {
        StopAllCoroutines();
        StartCoroutine(FadeOutRoutine());
    }

    private IEnumerator FadeOutRoutine()
    {
        float start = source.volume;
        for (float t = 0f; t < fadeTime; t += Time.unscaledDeltaTime)
        {
            source.volume = Mathf.Lerp(start, 0f, t / fadeTime);
            yield return null;
        }
        StopMain();
    }

    public void PauseMain()
    {
        source.Pause();
    }

    public void ResumeMain()
    {
        source.UnPause();
    }
}

/*
 * Wraps the object's AudioSource, which is cached in Start, and measures playback volume and
 * volume changes from baseVolume. StopAllInstances reaches the adapters found in the scene and
 * stops each one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioSourceAdapter : MonoBehaviour
{
    private const float popRemovalTime = 0.04f;
    [Range(0.0f, 1.0f)]
    public float baseVolume = 1f;
    private AudioSource audioSource;

    private void Start()
    {
        this.audioSource = base.audio;
    }

    public void Play()
    {
        // Each Play resets the volume to baseVolume, undoing any earlier VolumeAdjust.
        this.audioSource.volume = this.baseVolume;
        this.audioSource.Play();
    }

    public void Stop()
    {
        this.audioSource.Stop();
    }

    private IEnumerator StopRoutine()
    {
        float time = popRemovalTime;
        while (this.audioSource.volume != 0f)
        {
            this.audioSource.volume = time / popRemovalTime;
            time -= Time.deltaTime;
            yield return null;
        }
        this.audioSource.Stop();
    }

    public void VolumeAdjust(float volume)
    {
        // Volume is relative to baseVolume, so a base of 0.8 with volume 0.5 gives 0.4.
        this.audioSource.volume = this.baseVolume * volume;
    }

    public void PitchAdjust(float pitch)
    {
        this.audioSource.pitch = pitch;
    }

    public void Play(AudioClip clip)
    {
        this.audioSource.clip = clip;
        this.audioSource.volume = this.baseVolume;
        this.audioSource.Play();
    }

    public static void StopAllInstances()
    {
        // FindObjectsOfType returns only active objects, so disabled adapters are not stopped
        // here.
        UnityEngine.Object[] instances = UnityEngine.Object.FindObjectsOfType(typeof(AudioSourceAdapter));
        foreach (UnityEngine.Object instance in instances)
        {
            AudioSourceAdapter ins = (AudioSourceAdapter)instance;
            ins.Stop();
        }
    }
}

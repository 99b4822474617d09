/*
 * Gives each subclass a static Instance that looks up the first scene object of type T on demand
 * and caches it; it stays null when none exists. Destroying an object of that subclass clears the
 * cache, so the next access searches again.
 */
using UnityEngine;

public abstract class SingletonMonobehaviour<T> : MonoBehaviour where T : class, new()
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
            }
            return instance;
        }
    }

    void OnDestroy()
    {
        instance = null;
    }
}


/// <summary>
/// Pairs a clip with a playback volume that the inspector limits to 0–1, defaulting to full volume.
/// </summary>
[System.Serializable]
public class SoundEffect
{
    public AudioClip audioClip;
    [Range(0.0f, 1.0f)]
    public float volume=1.0f;
}

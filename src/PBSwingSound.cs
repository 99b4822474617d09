/*
 * Play finds the first PBSwingSound in the scene and plays its audio.
 */
using UnityEngine;

public class PBSwingSound : MonoBehaviour {
    public static void Play()
    {
        PBSwingSound instance = FindObjectOfType(typeof(PBSwingSound)) as PBSwingSound;
        instance.audio.Play();
    }
}

/*
 * At start, if SettingsManager reports artwork artNumber as unlocked, it shows the art sprite and
 * sets unlocked, which SRFrameTrigger reads.
 */
using UnityEngine;

public class SRFrame : MonoBehaviour
{
    public int artNumber;
    public Sprite art;

    public bool unlocked;

    SpriteRenderer sr;

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();

        if (SettingsManager.Instance.IsArtworkUnlocked(artNumber))
        {
            sr.sprite = art;

            unlocked = true;
        }
    }
}

/*
 * Holds a sprite renderer and plays the Animation's Grow or Out clip when asked.
 */
using UnityEngine;

public class GIGameBanner : MonoBehaviour
{
    public SpriteRenderer sprite;
    public Animation anim;

    void Start()
    {

    }

    void Update()
    {

    }

    public void PlayGrow()
    {
        anim.Play("Grow");
    }

    public void PlayOut()
    {
        anim.Play("Out");
    }
}

using UnityEngine;
using System.Collections;

/// <summary>
/// An effect drawn by a set of sprites: by default each sprite shows in turn, together taking
/// tweenTime.
/// </summary>
public class FXSpriteAnimation : FXAnimation
{
    public float tweenTime = 0.5f;
    public SpriteRenderer[] sprites = new SpriteRenderer[0];

    protected override IEnumerator PlayRoutine()
    {
        foreach (SpriteRenderer current in this.sprites)
        {
            current.enabled = false;
        }
        foreach (SpriteRenderer current in this.sprites)
        {
            current.enabled = true;
            yield return new WaitForSeconds(this.tweenTime / this.sprites.Length);
            current.enabled = false;
        }
    }
}

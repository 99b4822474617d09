/*
 * Sprite effect that replaces the inherited play routine: it shows all its sprites at once for
 * appearanceTime seconds, then hides them. A context menu item copies the inherited tweenTime into
 * appearanceTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FXStills : FXSpriteAnimation
{
    [Range(0.0f, 3.0f), ContextMenuItem("Match Tween Time", "MatchTweenTime"), Header("- Stills Settings -")]
    public float appearanceTime = 0.5f;

    private void MatchTweenTime()
    {
        this.appearanceTime = this.tweenTime;
    }

    protected override IEnumerator PlayRoutine()
    {
        foreach (SpriteRenderer current in this.sprites)
        {
            current.enabled = true;
        }
        yield return new WaitForSeconds(this.appearanceTime);
        foreach (SpriteRenderer current in this.sprites)
        {
            current.enabled = false;
        }
    }
}

/*
 * Right arrow overrides idle and press to play the SelectGameIdle and SelectGame clips.
 */
using UnityEngine;

public partial class GSSelectRight : GSSelect {

    public override void PlayIdle()
    {
        anim.Play("SelectGameIdle");
    }

    public override void PlayPress()
    {
        anim.Play("SelectGame");
    }
}

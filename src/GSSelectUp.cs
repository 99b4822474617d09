using UnityEngine;

public class GSSelectUp : GSSelect
{
    /// <summary>
    /// Plays the idle clip of the up arrow.
    /// </summary>
    public override void PlayIdle()
    {
        anim.Play("L01SelectUpIdle");
    }

    public override void PlayPress()
    {
        anim.Play("L01SelectUp");
    }
}

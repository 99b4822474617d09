using UnityEngine;

public class GSSelectDown : GSSelect
{
    /// <summary>
    /// Plays the idle clip of the down arrow.
    /// </summary>
    public override void PlayIdle()
    {
        anim.Play("L01SelectDownIdle");
    }

    public override void PlayPress()
    {
        anim.Play("L01SelectDown");
    }
}

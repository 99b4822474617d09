/*
 * Base selector-arrow behaviour: empty animation hooks for subclasses to override, a delayed
 * return to idle, and a number label showing an ordinal row number.
 */
using UnityEngine;
using System.Collections;

public class GSSelect : MonoBehaviour
{
    public Animation anim;
    public tk2dTextMesh numberLabel;

    public virtual void PlayIn()
    {

    }

    public virtual void PlayOut()
    {

    }

    public virtual void PlayIdle()
    {

    }

    public virtual void PlayPress()
    {

    }

    /// <summary>
    /// Calls PlayIdle after the delay through a coroutine, so a press animation can finish first.
    /// </summary>
    public virtual void PlayIdleAfterDelay(float delay = 0.2f)
    {
        StartCoroutine(CRPlayIdleAfterDelay(delay));
    }

    IEnumerator CRPlayIdleAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        PlayIdle();
    }

    public virtual void Stop()
    {
        anim.Stop();
    }

    /// <summary>
    /// Only the number label is hidden; the arrow's GameObject stays active.
    /// </summary>
    public virtual void Hide()
    {
        numberLabel.gameObject.SetActive(false);
    }

    public virtual void Show()
    {
        numberLabel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only 1 to 4 and 10 change the text; any other number leaves the previous text in place. The
    /// label is committed and shown in every case.
    /// </summary>
    public virtual void ChangeNumber(int num)
    {
        if (num == 1) numberLabel.text = "1ST";
        else if (num == 2) numberLabel.text = "2ND";
        else if (num == 3) numberLabel.text = "3RD";
        else if (num == 4) numberLabel.text = "4TH";
        else if (num == 10) numberLabel.text = "10";
        numberLabel.Commit();

        Show();
    }
}

using UnityEngine;

/// <summary>
/// The explanation text of the current tutorial page on one half of the screen, on the label it
/// holds. TempInvisible hides it while the game is paused; Visible shows it again if it was
/// shown.
/// </summary>
public class TutorialSubtitle : MonoBehaviour
{
    public UILabel label;

    private bool shown;
    private bool hidden;

    public bool invisible
    {
        get { return hidden; }
    }

    public void Appear(string text)
    {
        label.text = text;
        shown = true;
        Refresh();
    }

    public void SwitchSubtitle(string text)
    {
        label.text = text;
    }

    public void Disappear()
    {
        shown = false;
        Refresh();
    }

    public void TempInvisible()
    {
        hidden = true;
        Refresh();
    }

    public void Visible()
    {
        hidden = false;
        Refresh();
    }

    private void Refresh()
    {
        label.enabled = shown && !hidden;
    }
}

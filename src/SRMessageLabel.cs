/*
 * A singleton label: ShowMessage enables the label, sets its text and restarts the attached
 * animation from the beginning; ForceOff stops the animation and hides the label.
 */
using UnityEngine;

public class SRMessageLabel : SingletonMonobehaviour<SRMessageLabel>
{
    UILabel uiLabel;

	void Start()
    {
        uiLabel = GetComponent<UILabel>();
    }

    public void ShowMessage(string message)
    {
        uiLabel.enabled = true;
        uiLabel.text = message;

        animation.Stop();
        animation.Play();
    }

    public void ForceOff()
    {
        animation.Stop();
        uiLabel.enabled = false;
    }
}

/*
 * When the trigger fires, it darkens the camera, clears both labels and shows the records for
 * gameSet. Leaving the trigger restores the screen effect and dismisses the records.
 */
using UnityEngine;

public class SRRecordTrigger : SRTrigger
{
    public int gameSet;

    protected override void Event()
    {
        CameraControl.Instance.Darken();
        SRTitleLabel.Instance.ForceOff();
        SRMessageLabel.Instance.ForceOff();

        SRRecords.Instance.Display(gameSet);
    }

    protected override void OffEvent()
    {
        CameraControl.Instance.RestoreScreenEffect();

        SRRecords.Instance.Dismiss();
    }
}

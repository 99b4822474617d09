/*
 * Entering the trigger shows a localized hint while the frame is locked. Once the frame is
 * unlocked, it clears the title and message labels, plays the image's animation forward from the
 * start and darkens the camera. Leaving the trigger plays the animation backward and restores the
 * screen effect.
 */
using UnityEngine;

public class SRFrameTrigger : SRTrigger
{
    public SRFrame srFrame;
    public SpriteRenderer image;
    [Multiline]
    public string englishHint;
    [Multiline]
    public string thaiHint;
    [Multiline]
    public string japaneseHint;

    protected override void Event()
    {
        ShowImage();
    }

    protected override void OffEvent()
    {
        HideImage();
    }

    void ShowImage()
    {
        // The hint is shown and the method returns before the image code; a language other than
        // these three gives an empty hint.
        if (!srFrame.unlocked)
        {
            string messageText = string.Empty;
            switch (SettingsManager.language)
            {
                case LanguageOption.English:
                    messageText = englishHint;
                    break;
                case LanguageOption.Thai:
                    messageText = thaiHint;
                    break;
                case LanguageOption.Japanese:
                    messageText = japaneseHint;
                    break;
            }

            SRMessageLabel.Instance.ShowMessage(messageText);

            return;
        }
        else
        {
            SRTitleLabel.Instance.ForceOff();
            SRMessageLabel.Instance.ForceOff();
        }

        image.enabled = true;

        foreach (AnimationState ast in image.animation)
        {
            ast.speed = 1f;
            ast.normalizedTime = 0f;
        }
        image.animation.Play();

        CameraControl.Instance.Darken();
    }

    /// <summary>
    /// This runs whether or not the frame was unlocked, so a locked frame also plays the reverse
    /// animation and restores the screen effect.
    /// </summary>
    void HideImage()
    {
        foreach (AnimationState ast in image.animation)
        {
            ast.speed = -1f;
            ast.normalizedTime = 1f;
        }
        image.animation.Play();

        CameraControl.Instance.RestoreScreenEffect();
    }
}

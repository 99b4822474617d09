/*
 * When the trigger fires, it shows the door text for the current language in the message label;
 * leaving the trigger does nothing.
 */
using UnityEngine;

public class SRDoorTrigger : SRTrigger
{
    public string engText;
    public string thaiText;
    public string japaneseText;

    protected override void Event()
    {
        string messageText = string.Empty;
        // Any language other than these three leaves the message empty.
        switch (SettingsManager.language)
        {
            case LanguageOption.English:
                messageText = engText;
                break;
            case LanguageOption.Thai:
                messageText = thaiText;
                break;
            case LanguageOption.Japanese:
                messageText = japaneseText;
                break;
        }

        SRMessageLabel.Instance.ShowMessage(messageText);
    }

    protected override void OffEvent() { }
}

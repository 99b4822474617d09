/*
 * Holds one registered pair of callbacks for the on-screen center button and swaps the button's
 * sprite and label visibility. RunEvent fires the action only once until RunOffEvent has fired the
 * off action. An unregister request made in between is held back until RunOffEvent.
 */
using UnityEngine;
using System;

public class SRCenterButton : SingletonMonobehaviour<SRCenterButton>
{
    public UILabel labelButton;

    UISprite uis;

    System.Action action;
    System.Action offAction;

    /// <summary>
    /// True between RunEvent and RunOffEvent; this blocks repeated presses and off events that had
    /// no press before them.
    /// </summary>
    bool eventRunning;
    bool unregisterAfterOff;

	void Start()
    {
        uis = GetComponent<UISprite>();
	}

    public void Available()
    {
        uis.spriteName = "ButtonBlue";
        labelButton.alpha = 1f;
    }

    public void NotAvailable()
    {
        uis.spriteName = "Button";
        labelButton.alpha = 0f;
    }

    public void RegisterEvent(System.Action action, System.Action offAction = null)
    {
        this.action = action;
        this.offAction = offAction;
    }

    public void UnregisterEvent()
    {
        if (!eventRunning)
        {
            action = null;
            offAction = null;
        }
        else
        {
            unregisterAfterOff = true;
        }
    }

    public void RunEvent()
    {
        if (action != null && !eventRunning)
        {
            action();
        }

        // This is set even when no action is registered, so a later RunOffEvent still clears it.
        eventRunning = true;
    }

    public void RunOffEvent()
    {
        if (offAction != null && eventRunning)
        {
            offAction();
        }

        eventRunning = false;
        if (unregisterAfterOff)
        {
            UnregisterEvent();

            unregisterAfterOff = false;
        }
    }
}

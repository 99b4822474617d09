using UnityEngine;

/// <summary>
/// Base for trigger zones: entering one makes the center button available and hands it this
/// subclass's Event and OffEvent; leaving withdraws both.
/// </summary>
public abstract class SRTrigger : MonoBehaviour {
	protected virtual void OnTriggerEnter2D (Collider2D coll)
	{
		SRCenterButton.Instance.Available ();
		SRCenterButton.Instance.RegisterEvent (Event, OffEvent);
	}
	
	private void OnTriggerExit2D (Collider2D coll)
	{
		SRCenterButton.Instance.NotAvailable ();
		SRCenterButton.Instance.UnregisterEvent ();
	}

	#region Abstract Functions

	protected abstract void Event ();

	protected abstract void OffEvent ();

	#endregion Abstract Functions
}

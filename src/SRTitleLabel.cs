/*
 * Stops this object's animation and hides its label immediately.
 */
using UnityEngine;

public class SRTitleLabel : SingletonMonobehaviour<SRTitleLabel> {

	public void ForceOff ()
	{
		animation.Stop ();

		GetComponent<UILabel> ().enabled = false;
	}
}

using UnityEngine;
using System.Collections;

public class GSSelectLeft : MonoBehaviour
{
	public Animation anim = null;

	public void PlayIdle()
	{
		anim.Stop();
		anim.Play( "SelectGameIdle" );
	}

	/// <summary>
	/// Unlike the set arrows, press does not return to idle by itself; call PlayIdleAfterDelay for
	/// that.
	/// </summary>
	public void PlayPress()
	{
		anim.Stop();
		anim.Play( "SelectGamePress" );
	}

	public void PlayIn()
	{
		anim.Stop();
		anim.Play( "LogoIn" );
	}

	public void Stop()
	{
		anim.Stop();
	}

	private IEnumerator CRPlayIdleAfterDelay()
	{
		yield return new WaitForSeconds( 0.15f );
		PlayIdle();
	}

	/// <summary>
	/// Fires after 0.15 seconds and overrides whatever is playing then.
	/// </summary>
	public void PlayIdleAfterDelay()
	{
		StartCoroutine( CRPlayIdleAfterDelay() );
	}
}

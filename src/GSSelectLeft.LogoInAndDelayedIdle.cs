/*
 * Restarts the LogoIn clip from a stop, and can switch to PlayIdle 0.15 seconds after being asked.
 */
using UnityEngine;
using System.Collections;

public partial class GSSelectLeft
{
	public void PlayIn()
	{
		anim.Stop();
		anim.Play( "LogoIn" );
	}

	private IEnumerator CRPlayIdleAfterDelay()
	{
		yield return new WaitForSeconds( 0.15f );
		PlayIdle();
	}

	public void PlayIdleAfterDelay()
	{
		StartCoroutine( CRPlayIdleAfterDelay() );
	}
}

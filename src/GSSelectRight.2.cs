using UnityEngine;
using System.Collections;

public class GSSelectRight : MonoBehaviour
{
	public Animation anim = null;

	public void PlayIdle()
	{
		anim.Stop();
		anim.Play( "SelectGameIdle" );
	}

	/// <summary>
	/// Press does not queue idle; pair it with PlayIdleAfterDelay.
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

	public void PlayIdleAfterDelay()
	{
		StartCoroutine( CRPlayIdleAfterDelay() );
	}
}

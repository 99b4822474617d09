/*
 * Drives the arrow and number sprites through the anim component: the idle clip, the press clip
 * followed by idle, a delayed idle after 0.2 seconds, and a number badge. Each of these makes both
 * sprites visible.
 */
using UnityEngine;
using System.Collections;

public partial class GSSelectUp
{
	public UISprite arrowSprite = null;
	public UISprite numSprite = null;

	public void PlayIdle()
	{
		Show();

		anim.Stop();
		anim.Play( "SelectSetIdle" );
	}

	public void PlayPress()
	{
		Show();

		anim.Stop();
		anim.Play( "SelectSetPress" );
		// Queued so the idle loop follows once the press clip ends.
		anim.PlayQueued( "SelectSetIdle" );
	}

	private IEnumerator CRPlayIdleAfterDelay()
	{
		yield return new WaitForSeconds( 0.2f );
		PlayIdle();
	}

	public void PlayIdleAfterDelay()
	{
		StartCoroutine( CRPlayIdleAfterDelay() );
	}

	/// <summary>
	/// Only 1, 2, 3, 101 and 102 pick a sprite; other values leave the name unchanged but still
	/// show both sprites.
	/// </summary>
	public void ChangeNumber( int num )
	{
		Show();

		if ( num == 1 )
		{
			numSprite.spriteName = "Set1";
		}
		else if ( num == 2 )
		{
			numSprite.spriteName = "Set2";
		}
		else if ( num == 3 )
		{
			numSprite.spriteName = "Set3";
		}
		else if ( num == 101 )
		{
			numSprite.spriteName = "SetX1";
		}
		else if ( num == 102 )
		{
			numSprite.spriteName = "SetX2";
		}
	}

	public void Show()
	{
		arrowSprite.alpha = 1.0f;
		numSprite.alpha = 1.0f;
	}

	public void Hide()
	{
		arrowSprite.alpha = 0.0f;
		numSprite.alpha = 0.0f;
	}
}

/*
 * Controls an arrow and number sprite pair through the anim component: idle and press clips, a
 * return to idle 0.2 seconds later, and a number badge. Every one of these shows both sprites
 * first.
 */
using UnityEngine;
using System.Collections;

public partial class GSSelectDown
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
		// The idle clip is queued to start once the press clip finishes.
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
	/// Only 1, 2, 3, 101 and 102 change the sprite name; any other value keeps the current name but
	/// still shows the sprites.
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

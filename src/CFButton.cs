using UnityEngine;
using System.Collections;

/// <summary>
/// The amount button between a player's arrows: shows the count and, when tapped, confirms it to
/// its player.
/// </summary>
public class CFButton : MonoBehaviour
{
	public CFPlayer player;
	
	/// <summary>
	/// One sprite per digit, 0 through 9, shown on numberRenderer.
	/// </summary>
	public Sprite[] numberSprites;
	public SpriteRenderer numberRenderer;
	
	public string growAnim = "CFButtonGrow";
	
	SpriteRenderer buttonSprite;
	bool touchEnabled = true;

	// Use this for initialization
	void Start ()
	{
		buttonSprite = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only a touch beginning on the button counts, so holding it confirms once.
		if (touchEnabled && InputUtility.GetTouchStateInSprite(buttonSprite) == TouchState.Begin)
		{
			Pressed();
		}
	}

	public void Pressed()
	{
		player.Confirm();
	}
	
	public void SetNumber(int number)
	{
		numberRenderer.sprite = numberSprites[number];
	}
	
	/// <summary>
	/// Restarts the pulse from its beginning, so quick taps each show one.
	/// </summary>
	public void Grow()
	{
		animation.Stop();
		animation.Play(growAnim);
	}
	
	public void EnableButton()
	{
		touchEnabled = true;
	}
	
	public void DisableButton()
	{
		touchEnabled = false;
	}
}

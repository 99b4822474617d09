/*
 * Tints the sprite white or black by setting only its RGB channels, so the alpha is kept, and can
 * flash between the two colors.
 */
using UnityEngine;
using System.Collections;

public class MatchScoreAnimator : MonoBehaviour
{
	private SpriteRenderer spr;
	
	void Awake()
	{
		spr = GetComponent<SpriteRenderer>();
	}
	
	public void SetVisible()
	{
		var c = spr.color;
		c.r = 1;
		c.g = 1;
		c.b = 1;
		spr.color = c;
	}
	
	public void SetBlack()
	{
		var c = spr.color;
		c.r = 0;
		c.g = 0;
		c.b = 0;
		spr.color = c;
	}
	
	public void RunGetScoreAnimation()
	{
		StartCoroutine(GetScoreRoutine());
	}
	
	IEnumerator GetScoreRoutine()
	{
		// Four black-then-white pulses of 0.2 seconds each, 1.6 seconds in all, ending white.
		for(int i = 0; i < 4; ++i)
		{
			var c = spr.color;
			c.r = 0;
			c.g = 0;
			c.b = 0;
			spr.color = c;
			yield return new WaitForSeconds(0.2f);
			c = spr.color;
			c.r = 1;
			c.g = 1;
			c.b = 1;
			spr.color = c;
			yield return new WaitForSeconds(0.2f);
		}
	}
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Holds the pond's bubble effects so the end of the game can stop them all at once.
/// </summary>
public class CFBubbleManager : SingletonMonobehaviour<CFBubbleManager>
{
	public ParticleSystem[] bubbles;

	public void StopAllBubbles()
	{
		foreach (ParticleSystem bubble in bubbles)
		{
			bubble.Stop();
		}
	}
}

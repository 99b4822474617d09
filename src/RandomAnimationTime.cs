using UnityEngine;

public class RandomAnimationTime : MonoBehaviour 
{	
	void Start()
	{
		foreach (AnimationState ani in animation)
		{
			// Each clip starts at its own random point, from 0 to its length inclusive.
			ani.time = Random.Range(0f, ani.length);
		}
	}
}

/*
 * Plays the flowers' drop animations in array order, one per DropFlower call, after a delay.
 * current advances when each drop actually plays.
 */
using UnityEngine;
using System.Collections;

public class SBFScorePack : MonoBehaviour
{
	public Animation[] flowers;
	
	int current = 0;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void DropFlower (float delay, float speed)
	{
		StartCoroutine(CRDropFlower(delay, speed));
	}
	
	IEnumerator CRDropFlower (float delay, float speed)
	{
		yield return new WaitForSeconds(delay);
		
		flowers[current].animation["FlowerDrop"].speed = speed;
		flowers[current].Play("FlowerDrop");
		current++;
		
		SoundEffectPlayer.Instance.PlayFlowerDrop(555);
	}
}

/*
 * Plays one of two dragon fly-bys at random, waiting 80 to 120 percent of averageTime between
 * them, for example 4 to 6 seconds for 5.
 */
using UnityEngine;
using System.Collections;

public class BFDragon : MonoBehaviour 
{
	Animation a;
	public float averageTime = 5f;

	// Use this for initialization
	void Start () 
	{
		a = animation;
		StartCoroutine(FlyRoutine());
	}

	IEnumerator FlyRoutine()
	{
		while(true){

			yield return new WaitForSeconds(Random.Range(averageTime*0.8f, averageTime*1.2f));
			a.Play(Random.value > 0.5 ? "Dragon" : "Dragon2");
		}
	}
}

/*
 * Reveals the next cat in array order on each score. After 0.4 seconds it plays a side-specific
 * sound and the appear-then-bounce clips, and 0.2 seconds later it sends the arrow effect to that
 * cat.
 */
using UnityEngine;
using System.Collections;

public class BFCats : MonoBehaviour 
{
	public Animation[] cats;

	int index;

	// Use this for initialization
	void Start () 
	{
		// Zero scale keeps every cat hidden until its appear clip runs.
		foreach(Animation cat in cats){
			cat.transform.localScale = Vector3.zero;
		}
	}

	public void Scored(FXAnimation arrow, bool isUpper)
	{
		StartCoroutine(ScoredRoutine(arrow, isUpper));
	}

	IEnumerator ScoredRoutine(FXAnimation arrow, bool isUpper)
	{
		yield return new WaitForSeconds(0.4f);
		if(isUpper){
			SoundEffectPlayer.Instance.PlaySunScore2(OptionVariables.soundFXVolume);
		}else{
			SoundEffectPlayer.Instance.PlaySunScore1(OptionVariables.soundFXVolume);
		}
		cats[index].Play("CatAppear");
		cats[index].PlayQueued("CatBounce");
		yield return new WaitForSeconds(0.2f);
		arrow.Play(cats[index].transform.position, isUpper);
		index++;
	}
}

/*
 * Keeps the fortress sprites grey at rest and flashes them white for 0.07 seconds on Blink. It
 * also plays the normal or critical hit clip and can reset its local transform.
 */
using UnityEngine;
using System.Collections;

public class BFFortress : MonoBehaviour 
{
	SpriteRenderer[] srs;
	readonly Color restColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	Animation ani;

	// Use this for initialization
	void Start ()
	{
		ani = animation;
		srs = GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer s in srs){
			s.color = restColor;
		}
	}

	public void Reset()
	{
		// Puts the fortress back at its parent's origin, unrotated and at unit scale.
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}

	public void Blink()
	{
		StartCoroutine(BlinkRoutine());
	}

	IEnumerator BlinkRoutine()
	{
		foreach(SpriteRenderer sr in srs){
			sr.color = Color.white;
		}

		yield return new WaitForSeconds(0.07f);
	
		foreach(SpriteRenderer sr in srs){
			sr.color = restColor;
		}
	}

	public void Normal()
	{
		ani.Play("FortressNormal");
	}
	public void Critical()
	{
		ani.Play("FortressCritical");
	}

}

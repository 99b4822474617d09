/*
 * After allDelay, toggles the child sprite between hidden and shown every 0.78 s; isAlternate sets
 * the starting phase so bulbs can blink in turn.
 */
using UnityEngine;
using System.Collections;

public class CTLightBulb : MonoBehaviour {
	const float bulbBlinkTime = 0.78f;

	public bool isAlternate;
	
	private SpriteRenderer bulb;
	public float allDelay;

	void Start() {
		bulb = transform.GetChild(0).GetComponent<SpriteRenderer>();
		StartCoroutine(AlternationRoutine());
	}

	IEnumerator AlternationRoutine() {
		yield return new WaitForSeconds(allDelay);

		while(true) {
			Color c = bulb.color;
			c.a = isAlternate ? 0 : 1;
			bulb.color = c;

			isAlternate = !isAlternate;
			yield return new WaitForSeconds(bulbBlinkTime);
		}
	}
}

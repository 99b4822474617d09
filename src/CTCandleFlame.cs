/*
 * Flickers a flame every 0.05 s by rescaling it around its starting scale, alternately growing and
 * shrinking it by a random amount up to scaleRange.
 */
using UnityEngine;
using System.Collections;

public class CTCandleFlame : MonoBehaviour {
	public float scaleRange;
	
	private Transform t;
	private Vector3 rememberScale;
	private float flameFrequency = 0.05f;
	private bool isLight;

	void Start() {
		t = transform;
		rememberScale = t.localScale;

		StartCoroutine(FlameRoutine());
	}

	IEnumerator FlameRoutine() {
		// A random start delay of up to one second keeps flames out of step.
		yield return new WaitForSeconds(Random.value);
		while(true) {
			float scaling = Random.Range(0f, scaleRange);
			scaling = isLight ? scaling : -scaling;
			t.localScale = rememberScale + new Vector3(scaling, scaling, scaling);

			isLight = !isLight;
			yield return new WaitForSeconds(flameFrequency);
		}
	}
}

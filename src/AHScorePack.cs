/*
 * Shows a player's score as a row of sprites that are hidden at start and lit one per point, each
 * with an animation, sound and burst effect.
 */
using UnityEngine;
using System.Collections;

public class AHScorePack : MonoBehaviour {

	public SpriteRenderer[] sprites;
	public FXAnimation startBurstCute;
	public string onSpawnSound;

	// Use this for initialization
	void Start() {
		foreach (var sprite in sprites) {
			sprite.enabled = false;
		}
	}

	IEnumerator CRLightUpScore(int score) {

		yield return new WaitForSeconds(0.6f);
		// score is 1-based: a score of 1 lights sprites[0], so score must be between 1 and
		// sprites.Length.
		sprites[score - 1].enabled = true;
		var t = sprites[score - 1].transform;
		t.GetComponent<Animation>().Play();
		SoundEffectPlayer.Instance.PlaySoundByName(onSpawnSound);
		startBurstCute.Play(t.position);
		yield return new WaitForSeconds(0.25f);
		t.GetComponent<AnimationPlayer>().Play();
	}

	public void LightUpScore(int score) {
		StartCoroutine(CRLightUpScore(score));
	}

	// Update is called once per frame
	void Update() {

	}

}

/*
 * One side's character: it moves its head along x for the slider, records how fast the head moved,
 * hides and explodes the head when bombed, and plays the intro fall, head spawn and button reveal.
 */
using UnityEngine;
using System.Collections;

public class AHPlayer : MonoBehaviour {

	public AHCharacterHead characterHead;
	public FXAnimation bombAnim;
	[HideInInspector]
	private float moveVelo = 0;
	public AHScorePack scorePack;

	[Header("Intro")]
	public Animation charFall; 
	public Animation spawnHead;
	public FXAnimation circle;
	public FXAnimation star;
	public string soundMethod;
	public Animation buttonIntroAnim;

	public bool isAI = false;

	void Start() {

	}

	// Update is called once per frame
	void Update() {

	}

	public float GetVelo() {
		return moveVelo;
	}

	public void MoveHead(float x) {
		Transform trans = characterHead.transform;
		Vector3 pos = trans.position;
		trans.position = new Vector3(x, pos.y, pos.z);
		// moveVelo is the distance moved this frame divided by the frame time: 0.7 units in 0.02 s
		// gives 35, which AHBomb reads through GetVelo to boost the bomb's speed on a hit. The
		// value stays the same until MoveHead runs again.
		moveVelo = Vector3.Distance(pos, trans.position) / Time.deltaTime;
	}

	public void ShowHead(bool show) {
		characterHead.headSprite.enabled = show;
	}

	public void BombPlayer() {
		ShowHead(false);

		// The two players play the same explosion with different arguments.
		if (this == AHLogic.Instance.playerBelow) {
			bombAnim.Play(characterHead.transform.position);
		}
		else if (this == AHLogic.Instance.playerAbove) {
			bombAnim.Play(characterHead.transform.position, true, true);
		}

	}

	public void PrepareIntro() {
		spawnHead.gameObject.SetActive(false);
		buttonIntroAnim.gameObject.SetActive(false);
	}

	IEnumerator CRPlaySoundTutorial() {
		yield return new WaitForSeconds(0);
		SoundEffectPlayer.Instance.PlayIncoming();
	}

	/// <summary>
	/// After delay1 the character falls. After delay2 the head replaces it, with circle and star
	/// effects and sounds. After delay3 (skipped when zero) the letterbox closes and, for a human
	/// player only, the slider button appears.
	/// </summary>
	public IEnumerator CRPlayIntro(float delay1, float delay2, float delay3) {

		yield return new WaitForSeconds(delay1);
		charFall.Play();
		StartCoroutine(CRPlaySoundTutorial());
		yield return new WaitForSeconds(delay2);
		charFall.gameObject.SetActive(false);
		circle.Play();
		star.Play();
		spawnHead.gameObject.SetActive(true);
		spawnHead.Play();
		SoundEffectPlayer.Instance.PlayNoiseHit();
		SoundEffectPlayer.Instance.PlaySoundByName(soundMethod);

		if (delay3 > 0) {
			yield return new WaitForSeconds(delay3);
		}
		CameraControl.Instance.LetterboxOff();
		if (!isAI) {
			buttonIntroAnim.gameObject.SetActive(true);
			buttonIntroAnim.Play();
		}
	}
}

/*
 * Moves the camera sideways to track the bomb by mapping the bomb's fraction between its edge
 * markers onto the same fraction between the camera edge markers. After the intro animation or a
 * SmoothFollow call, it eases from its current fraction to the bomb's and then locks on every
 * frame.
 */
using UnityEngine;
using System.Collections;

public class BFFollowBomb : MonoBehaviour 
{
	public Transform bombTransform;
	public Transform bombLeftEdge;
	public Transform bombRightEdge;
	public Transform cameraLeftEdge;
	public Transform cameraRightEdge;

	Transform t;
	float percentage;

	bool playingIntro;

	// Use this for initialization
	void Start () 
	{
		t = transform;
	}

	public void SmoothFollow()
	{
		StartCoroutine(SmoothFollowRoutine());
	}

	IEnumerator SmoothFollowRoutine()
	{
		yield return new WaitForSeconds(0.5f);
		
		// InverseLerp clamps to 0..1, so a bomb beyond its edge markers pins the camera at the
		// nearer camera edge.
		percentage = Mathf.InverseLerp(bombLeftEdge.position.x, bombRightEdge.position.x, bombTransform.position.x);
		
		float myPercentage = Mathf.InverseLerp(cameraLeftEdge.position.x, cameraRightEdge.position.x, t.position.x);
		
		float lerping = 0f;
		while(lerping < 1f){
			t.position = Vector3.Lerp(cameraLeftEdge.position, cameraRightEdge.position, Mathf.Lerp(myPercentage, percentage, lerping));
			// Steps of 0.1 finish the blend in about ten frames before FollowRoutine takes over.
			lerping += 0.1f;
			yield return null;
		}

		StartCoroutine(FollowRoutine());
	}

	IEnumerator FollowRoutine()
	{
		while(true){
			percentage = Mathf.InverseLerp(bombLeftEdge.position.x, bombRightEdge.position.x, bombTransform.position.x);
			t.position = Vector3.Lerp(cameraLeftEdge.position, cameraRightEdge.position, percentage);

			yield return null;
		}
	}

	public void PlayIntroSequence()
	{
		StartCoroutine(IntroRoutine());
	}

	IEnumerator IntroRoutine()
	{
		animation.Play();

		while(animation.isPlaying){
			yield return new WaitForSeconds(0.1f);
		}
		
		StartCoroutine(SmoothFollowRoutine());
	}
}

/*
 * Scrolls a fixed pool of transforms horizontally, respawning them one after another at
 * spawnPosition so a stream drifts between xLeft and xRight. BeginScroll shows the pool and starts
 * KeepSpawningRoutine, which cycles through it forever. Each item runs at most one ScrollRoutine,
 * tracked in scrollingRoutines so a respawn can stop the old one.
 */
using UnityEngine;
using System.Collections;

public class HorizontalScroller : MonoBehaviour {

	#region EditorVariables

	public Transform[] thingsToScroll;
	public SpriteRenderer[] spritesForEffects;
	public Sprite secondarySprite;
	public float scrollingSpeed;
	public float spawnDelay;
	public float preWarm;
	public float xLeft;
	public float xRight;
	public bool toRight;
	public bool keepPosition;
	[Range(0, 2)] public float firstSpawnOffset;
	public Transform spawnPosition;
	public bool PlayOnStart;

	#endregion EditorVariables

	#region Variables

	/// <summary>
	/// One entry per item in thingsToScroll, sized in Start; an entry stays null until that item
	/// first starts scrolling.
	/// </summary>
	private IEnumerator[] scrollingRoutines;

	#endregion Variables

	#region Monobehaviour Functions

	void Start ()
	{
		scrollingRoutines = new IEnumerator[thingsToScroll.Length];
		foreach (Transform t in thingsToScroll) {
			t.gameObject.SetActive (false);
		}

		if (PlayOnStart)
			BeginScroll ();
	}

	public void ChangeSprite ()
	{
		foreach (SpriteRenderer sr in spritesForEffects)
			sr.sprite = secondarySprite;
	}
	
	public void ChangeColor (Color c)
	{
		foreach (SpriteRenderer sr in spritesForEffects)
			sr.color = c;
	}

	public void FadeInAndScroll (float fadeTime, Color setColor)
	{
		foreach (SpriteRenderer sr in spritesForEffects) {
			sr.color = setColor;
			StartCoroutine (FadeInRoutine (sr, fadeTime));
		}
		BeginScroll ();
	}

	/// <summary>
	/// Alpha climbs from 0 by deltaTime / fadeTime each frame and the loop exits once it passes 1,
	/// so a fadeTime of 0.5 takes about half a second.
	/// </summary>
	private IEnumerator FadeInRoutine (SpriteRenderer sr, float fadeTime)
	{
		Color c = sr.color;
		c.a = 0;
		sr.color = c;
		while (c.a <= 1) {
			c.a += Time.deltaTime / fadeTime;
			sr.color = c;
			yield return null;
		}
	}

	public void BeginScroll ()
	{
		for (int i = 0; i < thingsToScroll.Length; i++) {
			thingsToScroll [i].gameObject.SetActive (true);
			// Without keepPosition, items are parked at the spawn point to wait their turn; with
			// it, they start scrolling from where they were placed.
			if (!keepPosition) {
				thingsToScroll [i].position = spawnPosition.position;
			} else {
				scrollingRoutines [i] = ScrollRoutine (thingsToScroll [i]);
				StartCoroutine (scrollingRoutines [i]);
			}
		}
		StartCoroutine (KeepSpawningRoutine ());
	}

	/// <summary>
	/// With three items and spawnDelay 2, items 0, 1 and 2 spawn at firstSpawnOffset plus 0, 2 and
	/// 4 seconds, and item 0 respawns at plus 6.
	/// </summary>
	IEnumerator KeepSpawningRoutine ()
	{
		yield return new WaitForSeconds (firstSpawnOffset);
		int index = 0;
		while (true) {
			thingsToScroll [index].position = spawnPosition.position;
			if (scrollingRoutines [index] != null)
				StopCoroutine (scrollingRoutines [index]);
			scrollingRoutines [index] = ScrollRoutine (thingsToScroll [index]);
			StartCoroutine (scrollingRoutines [index]);
			yield return new WaitForSeconds (spawnDelay);
			index++;
			if (index >= thingsToScroll.Length)
				index = 0;
		}
	}

	/// <summary>
	/// Moves scrollingSpeed units per second and ends once past the far bound; the item stays there
	/// until it is respawned.
	/// </summary>
	IEnumerator ScrollRoutine (Transform t)
	{
		int sign = toRight ? 1 : -1;
		while (true) {
			Vector3 p = t.position;
			p.x += Time.deltaTime * scrollingSpeed * sign;
			t.position = p;
			if (toRight) {
				if (t.position.x > xRight)
					yield break;
			} else {
				if (t.position.x < xLeft)
					yield break;
			}
			yield return null;
		}
	}

	void OnDrawGizmosSelected ()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine (new Vector3 (xLeft, -300f, 0), new Vector3 (xLeft, 300f, 0));
		Gizmos.DrawLine (new Vector3 (xRight, -300f, 0), new Vector3 (xRight, 300f, 0));
	}

	#endregion Monobehaviour Functions
}

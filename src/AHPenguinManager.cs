/*
 * Keeps the penguins walking. A spawner coroutine checks every frame and gives each Available
 * penguin a new path, from a random point in one spawnBounds rectangle to a random point in
 * another, drawn from a shuffle bag. Reset restarts the spawner between rounds, and Stop halts it
 * and every penguin at game end.
 */
using UnityEngine;
using System.Collections;

public class AHPenguinManager : SingletonMonobehaviour<AHPenguinManager> {

	public AHPenguin[] penguins;
	public Rect[] spawnBounds;


	IEnumerator CRSpawn(bool firstRandom) {
		while (true) {
			foreach (var penguin in penguins) {
				if (penguin.status == AHPenguin.Status.Available) {

					ShuffleBag<Rect> bag = new ShuffleBag<Rect>();
					foreach (var rect in spawnBounds) {
						bag.Add(rect, 1);
					}

					var rectFrom = bag.Next();
					var rectTo = bag.Next();

					Vector3 posFrom = GetRandomPointInRect(rectFrom);
					Vector3 posTo = GetRandomPointInRect(rectTo);
					// When Reset passes true, each penguin's first path starts up to halfway
					// along, so the penguins appear spread across the field rather than at the
					// edges.
					if (firstRandom && penguin.firstSpawn) {
						posFrom = Vector3.Lerp(posFrom, posTo, Random.Range(0, 0.5f));
					}
					penguin.Spawn(posFrom, posTo, 1, AHPenguin.MoveType.Line);
				}
			}

			yield return null;
		}
	}

	public void Reset() {
		foreach (var penguin in penguins) {
			// Setting every penguin to Available means each gets a fresh path on the spawner's
			// first frame.
			penguin.status = AHPenguin.Status.Available;
			penguin.firstSpawn = true;
		}
		StopAllCoroutines();
		StartCoroutine(CRSpawn(true));
	}

	private Vector3 GetRandomPointInRect(Rect rect) {

		float x = Random.Range(rect.xMin, rect.xMax);
		float y = Random.Range(rect.yMin, rect.yMax);
		float z = 0;

		return new Vector3(x, y, z);
	}

	// Use this for initialization
	void Start() {
		StartCoroutine(CRSpawn(false));
	}

	void OnDrawGizmos() {
		Gizmos.color = Color.red;

		foreach (var rect in spawnBounds) {
			Gizmos.DrawWireCube(rect.center, rect.size);
		}
	}

	public void Stop() {
		StopAllCoroutines();
		foreach (var p in penguins) {
			p.StopAnimation();
		}
	}
}

/*
 * Once enabled, this polls every frame for objects tagged Respawn whose x,y position lies inside
 * this sprite's bounds. Each one it finds is destroyed through the lotus leaf two levels up,
 * scores a point for the owning player and queues one token on that player's score pack. Polling
 * ends only when no tagged objects remain in the scene.
 */
using UnityEngine;
using System.Collections;

public class CFEatZone : MonoBehaviour {
	public CFPlayer player;
	SpriteRenderer area;

	void Start () {
		area = GetComponent<SpriteRenderer>();
	}
	
	public void EnableEatZone()
	{
		StartCoroutine(CheckingFrogComing());
	}

	IEnumerator CheckingFrogComing () {
		while(true) {
			GameObject[] frogs = GameObject.FindGameObjectsWithTag("Respawn");
			if (frogs.Length == 0) break;

			foreach (GameObject frog in frogs) {
				Bounds areaBound = area.bounds;
				// Z is forced to 0 so only the 2D position is tested against the bounds.
				if (areaBound.Contains(new Vector3(frog.transform.position.x,frog.transform.position.y,0))) {
					Debug.Log(frog.transform.parent.name);
					CFLotusLeaf leaf = frog.transform.parent.parent.GetComponent<CFLotusLeaf>();
					leaf.RemoveFrog(frog);

					if (player == CFLogic.Instance.playerBelow) {
						ScoreManager.Instance.ScoreP1++;
					} else if (player == CFLogic.Instance.playerAbove) {
						ScoreManager.Instance.ScoreP2++;
					}
					player.scorePack.EnqueueFrogScore();
				}
			}

			yield return null;
		}
	}
}

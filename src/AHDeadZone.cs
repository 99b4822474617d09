using UnityEngine;

/// <summary>
/// Zone behind a player; the bomb entering it loses the round for this player.
/// </summary>
public class AHDeadZone : MonoBehaviour {

	public AHPlayer player;

	// Use this for initialization
	void Start() {

	}

	// Update is called once per frame
	void Update() {

	}

	void OnDrawGizmos() {
		var col = GetComponent<BoxCollider2D>();
		Gizmos.DrawWireCube(transform.position, new Vector3(col.size.x, col.size.y));
	}
}

using UnityEngine;

/// <summary>
/// Bomb bounce surface that triggers the hit sound and effect.
/// </summary>
public class AHWall : MonoBehaviour {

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

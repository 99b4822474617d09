using UnityEngine;

/// <summary>
/// Area where bomb wall hits play no effect for the rest of the round.
/// </summary>
public class AHNoEffectZone : MonoBehaviour {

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

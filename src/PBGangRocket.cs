/*
 * Starts at zero scale; GangRocket moves it to a given position and plays its default animation.
 */
using UnityEngine;

public class PBGangRocket : MonoBehaviour {
    private Animation ani;
    private Transform t;

	// Use this for initialization
	void Start() {
        ani = animation;
        t = transform;

        t.localScale = Vector3.zero;
    }
	
	public void GangRocket(Vector3 position) { 
        t.position = position;
        ani.Play();
    }
}

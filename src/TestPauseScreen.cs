using UnityEngine;

public class TestPauseScreen : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Enables pausing in a scene that has no match flow to turn it on.
		PauseScreen.Instance.CanPause = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}

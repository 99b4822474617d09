using UnityEngine;

public class SBFCover : MonoBehaviour
{
	public Animation coverTop;
	public Animation coverBelow;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void PlayOpenCover ()
	{
		coverTop.Play("CoverTop");
		coverBelow.Play("CoverBelow");
	}
	
	public void ResetScale ()
	{
		// Restores the unit scale that the open-cover clips change.
		coverTop.transform.localScale = Vector3.one;
		coverBelow.transform.localScale = Vector3.one;
	}
}

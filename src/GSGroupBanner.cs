/*
 * Keeps a bounce-up animation reference for a banner group.
 */
using UnityEngine;

public class GSGroupBanner : MonoBehaviour
{
    public Animation moveBounceUpAnim;

    void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
}

/*
 * Configures one walking character: sets its mesh's sorting order and picks one of two Spine
 * skins, then loops the waiting animation.
 */
using UnityEngine;

public class CharWalking : MonoBehaviour
{
	public Animation jumpAnim = null;
	public MeshRenderer mesh = null;
	public SkeletonAnimation spine = null;

	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	public void SetDepth( int depth )
	{
		mesh.sortingOrder = depth;
	}

	public void SetCharacter( bool ladybomb )
	{
		// True gives the Ladybomb skin and false the Bomberjack skin; either way, track 0 then
		// loops WaitForAbove.
		if ( ladybomb )
		{
			spine.skeleton.SetSkin( "Ladybomb" );
		}
		else
		{
			spine.skeleton.SetSkin( "Bomberjack" );
		}

		spine.state.SetAnimation( 0, "WaitForAbove", true );
	}
}

using UnityEngine;

public class MatchResultGame : MonoBehaviour
{
	public FXAnimation starburst = null;
	public SpriteRenderer sr = null;
	public Animation anim = null;

	// Use this for initialization
	void Start()
	{
		// Starts hidden; StarOut plays only the burst and sound and does not show this sprite.
		sr.enabled = false;
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void StarOut( int dir )
	{
		// A dir of 1 picks the second chime; any other value picks the first.
		if ( dir == 1 )
		{
			SoundEffectPlayer.Instance.PlayFlowerChime2( 555f );
		}
		else
		{
			SoundEffectPlayer.Instance.PlayFlowerChime1( 555f );
		}

		starburst.Play( transform.position );
	}
}

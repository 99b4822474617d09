using UnityEngine;

public class GSScorePack : MonoBehaviour
{
	public UISprite[] scores = null;

	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Lights the first score markers and dims the rest, so 2 lights markers 0 and 1. Zero or less
	/// dims all, and anything past the array length lights all.
	/// </summary>
	public void SetScore( int score )
	{
		for ( int i = 0; i < scores.Length; i++ )
		{
			if ( i < score )
			{
				scores [ i ].color = Color.white;
			}
			else
			{
				scores [ i ].color = new Color( 0.0f, 0.0f, 0.0f, 0.745098066f );
			}
		}
	}
}

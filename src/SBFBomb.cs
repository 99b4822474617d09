using UnityEngine;

public class SBFBomb : MonoBehaviour
{
	public SpriteRenderer bombSprite;
	public Animation bombAnim;
	public Transform rotationTarget;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Shows the sprite before playing the grow animation, so it is visible from the first frame.
	/// </summary>
	public void PlayGrow ()
	{
		bombSprite.enabled = true;
		
		bombAnim.Play("BombGrow");
		
		SoundEffectPlayer.Instance.PlayOrchestralHit(555);
	}
}

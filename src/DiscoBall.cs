/*
 * Spin stops the object's two-frame animation and then cycles three sprites on the same
 * SpriteRenderer forever, each shown for frameTime seconds.
 */
using UnityEngine;
using System.Collections;

public class DiscoBall : SingletonMonobehaviour<DiscoBall>
{
	public Sprite frame1;
	public Sprite frame2;
	public Sprite frame3;
	
	/// <summary>
	/// At the default 0.07, a full three-frame cycle takes 0.21 seconds.
	/// </summary>
	public float frameTime = 0.07f;
	
	private SpriteRenderer sr;
	private SpriteTwoFrame stf;
	
	void Start()
	{
		sr = GetComponent<SpriteRenderer>();
		stf = GetComponent<SpriteTwoFrame>();
	}
	
	public void Spin()
	{
		stf.Stop();
		StartCoroutine(SpinRoutine());
	}
	
	IEnumerator SpinRoutine()
	{
		while(true)
		{
			sr.sprite = frame1;
			yield return new WaitForSeconds(frameTime);
			sr.sprite = frame2;
			yield return new WaitForSeconds(frameTime);
			sr.sprite = frame3;
			yield return new WaitForSeconds(frameTime);
		}
	}
}

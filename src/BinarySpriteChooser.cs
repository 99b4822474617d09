/*
 * Swaps the sprite shown by this object's SpriteRenderer between two assigned sprites whenever
 * either public setter is called.
 */
using UnityEngine;

public class BinarySpriteChooser : MonoBehaviour
{
	private SpriteRenderer spriteRenderer;
	
	public Sprite firstSprite;
	public Sprite secondSprite;
	
	void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	public void SetFirstSprite()
	{
		spriteRenderer.sprite = firstSprite;
	}
	
	public void SetSecondSprite()
	{
		spriteRenderer.sprite = secondSprite;
	}
}

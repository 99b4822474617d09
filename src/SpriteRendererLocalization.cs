/*
 * On Awake, picks the sprite, scale factor and position offset for the current language and
 * applies them to this object's SpriteRenderer.
 */
using UnityEngine;

public class SpriteRendererLocalization : MonoBehaviour 
{
	public Sprite englishSprite;
	public Sprite thaiSprite;
	public Sprite japaneseSprite;
    public float englishScaleDown = 1.0f;
    public Vector2 englishOffsetPos = Vector2.zero;
    public float thaiScaleDown = 1.0f;
	public Vector2 thaiOffsetPos = Vector2.zero;
    public float japaneseScaleDown = 1.0f;
	public Vector2 japaneseOffsetPos = Vector2.zero;

	void Awake()
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		Sprite sprite = null;
        float scaleDown = 1.0f;
		Vector2 offsetPos = Vector2.zero;

		// A language with no case here leaves the sprite null, the scale at 1 and the offset at
		// zero.
		switch (SettingsManager.language) 
		{
		case LanguageOption.English:
			sprite = englishSprite;
            scaleDown = englishScaleDown;
			offsetPos = englishOffsetPos;
			break;
		case LanguageOption.Thai:
			sprite = thaiSprite;
            scaleDown = thaiScaleDown;
            offsetPos = thaiOffsetPos;
			break;
		case LanguageOption.Japanese:
			sprite = japaneseSprite;
            scaleDown = japaneseScaleDown;
            offsetPos = japaneseOffsetPos;
			break;
		}

		sr.sprite = sprite;

		Vector3 oldPosition = sr.transform.position;
		// The offset is added in world space to x and y only; z keeps its value.
		sr.transform.position = new Vector3(oldPosition.x + offsetPos.x, oldPosition.y + offsetPos.y, oldPosition.z);
        // Scale multiplies the existing local scale, so 0.5 halves whatever the prefab set.
        sr.transform.localScale *= scaleDown;
	}
}

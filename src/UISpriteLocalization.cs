/*
 * On Awake, sets this object's UISprite to the sprite name for the current language, resizes it to
 * the sprite's pixel size, then applies that language's scale factor.
 */
using UnityEngine;

public class UISpriteLocalization : MonoBehaviour 
{
	public string englishSpriteName;
	public string thaiSpriteName;
    public string japaneseSpriteName;
    public float englishScaleDown = 1f;
    public float thaiScaleDown = 1f;
    public float japaneseScaleDown = 1.0f;

	void Awake()
	{
		UISprite sr = GetComponent<UISprite>();
		string spriteName = string.Empty;
        float scaleDown = 1.0f;

		// A language with no case keeps an empty sprite name and a scale of 1.
		switch (SettingsManager.language) 
		{
		case LanguageOption.English:
			spriteName = englishSpriteName;
            scaleDown = englishScaleDown;
			break;
		case LanguageOption.Thai:
			spriteName = thaiSpriteName;
            scaleDown = thaiScaleDown;
			break;
        case LanguageOption.Japanese:
                spriteName = japaneseSpriteName;
                scaleDown = japaneseScaleDown;
                break;
        }

        sr.spriteName = spriteName;
		sr.MakePixelPerfect();
        // Scaling after MakePixelPerfect applies the factor to the pixel-perfect size.
        sr.transform.localScale *= scaleDown;
	}
}

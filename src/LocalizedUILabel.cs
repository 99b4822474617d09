using UnityEngine;

// Attach to a gameobject with a localized UILabel on it, and it will
// localize it at runtime.
public class LocalizedUILabel : MonoBehaviour
{
	[Multiline]
	public string englishText;
	public float englishSizeModifier = 0.0f;
	[Multiline]
	public string thaiText;
	public float thaiSizeModifier = 0.0f;
	[Multiline]
	public string japaneseText;
	public float japaneseSizeModifier = 0.0f;
	public bool sizeTheParent = false;

	// Use this for initialization
	void Start()
    {
		// Needs a UILabel on this object; a language with no case leaves the text and the scale as
		// they are.
		UILabel label = GetComponent<UILabel>();
		Transform modifyTarget = (sizeTheParent ? transform.parent : transform);
		float sizeModifier = 0.0f;

		switch (SettingsManager.language)
		{
			case LanguageOption.English:
				label.text = englishText;
				sizeModifier = englishSizeModifier;
				break;
			case LanguageOption.Thai:
				label.text = thaiText;
				sizeModifier = thaiSizeModifier;
				break;
			case LanguageOption.Japanese:
				label.text = japaneseText;
				sizeModifier = japaneseSizeModifier;
				break;
		}

		// The modifier is added to each scale axis, so 0.1 on a scale of 1 gives 1.1 rather than
		// multiplying.
		modifyTarget.localScale += Vector3.one * sizeModifier;
	}

}

/*
 * Holds one string per language and returns the one for the current language, turning the short
 * <y> and </y> tags into Unity rich-text yellow color tags the first time Text is read.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StringLocalized
{
    public string englishText;
    public string thaiText;
    public string japaneseText;

    /// <summary>
    /// Shared by all instances; add a pair here to support another short tag.
    /// </summary>
    static Dictionary<string, string> translator = new Dictionary<string, string>()
    {
        {"<y>", "<color=yellow>"},
        {"</y>", "</color>"}
    };

    private bool tagReplaced = false;

    public string Text
    {
        get 
        {
            // Replacement rewrites the stored fields once, so later reads skip it; all three texts
            // must be non-null by then, since Replace runs on each.
            if (!tagReplaced)
                ReplaceTags();

            if (SettingsManager.language == LanguageOption.English)
                return englishText;
            else if (SettingsManager.language == LanguageOption.Thai)
                return thaiText;
            else if (SettingsManager.language == LanguageOption.Japanese)
                return japaneseText;
            else
                return englishText;
        }
    }


    private void ReplaceTags()
    {
        foreach (KeyValuePair<string, string> pair in translator)
        {
            englishText = englishText.Replace(pair.Key, pair.Value);
            thaiText = thaiText.Replace(pair.Key, pair.Value);
            japaneseText = japaneseText.Replace(pair.Key, pair.Value);
        }

        tagReplaced = true;
    }
		
}

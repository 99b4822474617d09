/*
 * On Awake this activates the object for the language in SettingsManager and deactivates the other
 * two. Null references are skipped, and a language value without a case leaves all three
 * unchanged.
 */
using UnityEngine;

public class LanguageSetActive : MonoBehaviour {

    public GameObject englishGameObject;
    public GameObject thaiGameObject;
    public GameObject japaneseGameObject;

    void Awake()
    {
        switch(SettingsManager.language)
        {
        case LanguageOption.English:
            SetActiveIfAvailable(thaiGameObject, false);
            SetActiveIfAvailable(japaneseGameObject, false);
            SetActiveIfAvailable(englishGameObject, true);
            break;

        case LanguageOption.Thai:
            SetActiveIfAvailable(englishGameObject, false);
            SetActiveIfAvailable(japaneseGameObject, false);
            SetActiveIfAvailable(thaiGameObject, true);
            break;

        case LanguageOption.Japanese:
            SetActiveIfAvailable(englishGameObject, false);
            SetActiveIfAvailable(thaiGameObject, false);
            SetActiveIfAvailable(japaneseGameObject, true);
            break;
        }
    }

    void SetActiveIfAvailable(GameObject g, bool set)
    {
        if(g != null)
        {
            g.SetActive(set);
        }
    }

}

/*
 * Stores player settings and flags in PlayerPrefs and opens outside links. Language is cached in a
 * static field that is loaded from PlayerPrefs on first read and again after SetLanguage. Instance
 * lazily creates a GameObject that carries this component. Each boolean flag is kept as a "Y" or
 * "N" string, counts as false unless it is exactly "Y", and is saved as soon as it is set. The
 * Facebook routine works with OnApplicationPause: if opening the app link pauses the game within a
 * second, the browser fallback is skipped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SettingsManager : MonoBehaviour
{
    public static LanguageOption _language;
    static bool isLanguageRefreshedOnce = false;
    /// <summary>
    /// The first read loads the saved language; later reads return the cached value until
    /// RefreshLanguage runs again.
    /// </summary>
    public static LanguageOption language
    {
        get
        {
            if (!isLanguageRefreshedOnce)
            {
                RefreshLanguage();
            }

            return _language;
        }
    }

    private static SettingsManager instance;

	public static SettingsManager Instance
    {
        get
        {
            if (instance== null)
            {
                GameObject go = new GameObject("SettingsManager");
                instance = go.AddComponent<SettingsManager>();
            }

            return instance;
        }
    }



    public static bool pleaseReview;


    /// <summary>
    /// Returns true only when no review is recorded and more than two plays are counted, so the
    /// panel first qualifies at a count of 3.
    /// </summary>
    public bool ShowReviewPanel()
    {
        if (instance.HasReview() == false)
        {
            if (instance.GetGameplayCount() > 2)
            {
                return true;
            }
        }

        return false;
    }

    
    bool isInit;
    bool isLoginSuccess;
    bool hasLogin;

    const string THAI_TITLE = "ตัวนากท้าดวล";
    const string THAI_CAPTION = "สนุกชัวร์ ฟรีด้วย รออะไรอยู่";
    const string THAI_DESCRIPTION = "เกมสังสรรค์ เล่นด้วยกันบนมือถือ!";
    const string ENG_TITLE = "Duel Otters";
    const string ENG_CAPTION = "It's fun and it's free!";
    const string ENG_DESCRIPTION = "The cutest head-to-head (literally) 2-player game on mobile device.";
    const string APPSTORE_URL = "itms-apps://itunes.apple.com/app/idYOUR_APP_STORE_ID";
    const string APPSTORE_LINK = "https://itunes.apple.com/app/idYOUR_APP_STORE_ID";
    const string PLAYSTORE_URL = "https://play.google.com/store/apps/details?id=com.Dalrera.DuelOtters";

    public void OpenUrlToFacebookFanPageIOS()
    {
        OpenFacebookPage("YOUR_FACEBOOK_PAGE_ID", null);
    }

    public void OpenUrlToReviewApp()
    {
        Application.OpenURL(PLAYSTORE_URL + "&reviewId=0");
    }

    bool liking;
    bool leftApp = false;

    /// <summary>
    /// liking turns on the pause check, and leftApp is reset so a pause from an earlier attempt is
    /// not counted.
    /// </summary>
    public void OpenFacebookPage(string openGraphId, System.Action callback)
    {
        liking = true;
        leftApp = false;
        StartCoroutine(OpenFacebookPagePrivate(openGraphId, callback));
    }

    IEnumerator OpenFacebookPagePrivate(string openGraphId, System.Action callback)
    {
        Application.OpenURL(CreateFacebookURLScheme(openGraphId)); // try opening link to facebook via app
        // If the app opened within a second, the pause handler has set leftApp and the
        // browser fallback is skipped.
        yield return new WaitForSeconds(1f);
        if (leftApp == false)
        {
            Application.OpenURL(CreateFacebookURL(openGraphId));
        }
        // Both flags are cleared, so later pauses are ignored until the next OpenFacebookPage
        // call.
        leftApp = false;
        liking = false;

        if (callback != null)
        {
            // The extra half-second wait happens only when a callback is given.
            yield return new WaitForSeconds(0.5f);
            callback();
        }
    }

    /// <summary>
    /// Only a pause during a Facebook attempt counts as leaving the app.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause == true && liking)
        {
            leftApp = true;
        }
    }

    public static string CreateFacebookURLScheme(string opengraphId)
    {
        return "fb://page/" + opengraphId;
    }

    public static string CreateFacebookURL(string opengraphId)
    {
        return "https://www.facebook.com/" + opengraphId;
    }

    public string GetData()
    {
        return "TestData";
    }


    public bool HasLikeFacebook()
    {
        string loaded = PlayerPrefs.GetString("LikeFacebook", "N");
        if (loaded == "Y") return true;
        return false;
    }

    public void SetLikeFacebook(bool set)
    {
        PlayerPrefs.SetString("LikeFacebook", set ? "Y" : "N");
        PlayerPrefs.Save();
    }

    public bool HasReview()
    {
        string loaded = PlayerPrefs.GetString("Review", "N");
        if (loaded == "Y") return true;
        return false;
    }

    public void SetReview(bool set)
    {
        PlayerPrefs.SetString("Review", set ? "Y" : "N");
        PlayerPrefs.Save();
    }

    public void UnlockArtwork(int id)
    {
        // Keys are built per id, so artwork 3 uses "Art3".
        PlayerPrefs.SetString("Art" + id, "Y");
        PlayerPrefs.Save();
    }

    public bool IsArtworkUnlocked(int id)
    {
        string loaded = PlayerPrefs.GetString("Art" + id, "N");
        return loaded == "Y";
    }

    public void SetLanguageSet(bool b)
    {
        PlayerPrefs.SetString("LanguageSet", b ? "Y" : "N");
        PlayerPrefs.Save();
    }

    public bool IsLanguageSet()
    {
        return PlayerPrefs.GetString("LanguageSet", "N") == "Y";
    }


    public int GetGameplayCount()
    {
        return PlayerPrefs.GetInt("GameplayCount", 0);
    }

    /// <summary>
    /// Reads, increments and saves in one call; a missing key starts from 0, so the first call
    /// stores 1.
    /// </summary>
    public void AddGameplayCount()
    {
        int amount = PlayerPrefs.GetInt("GameplayCount", 0);
        PlayerPrefs.SetInt("GameplayCount", amount + 1);
        PlayerPrefs.Save();
    }

    public void SetLanguage(LanguageOption language)
    {
        // Any language other than Thai is stored as "EN".
        string value = "EN";
        if (language == LanguageOption.Thai)
        {
            value = "TH";
        }
        PlayerPrefs.SetString("Language", value);
        PlayerPrefs.Save();

        RefreshLanguage();
    }

    public static void RefreshLanguage()
    {
        // Any saved value other than "TH", including a missing key, reads as English.
        if (PlayerPrefs.GetString("Language", "EN") == "TH")
        {
            _language = LanguageOption.Thai;
            Debug.Log("Language refreshed to Thai.");
        }
        else
        {
            _language = LanguageOption.English;
            Debug.Log("Language refreshed to English.");
        }

        // Marks the cache as loaded so the language getter stops reloading it.
        isLanguageRefreshedOnce = true;
    }



}

/*
 * Static helpers that switch scenes by name with Application.LoadLevel and then release assets
 * that are no longer referenced. The title flags are static fields, so their values survive the
 * scene load; each title route sets both before loading. Some routes prepare state first: the
 * result screen receives its data, the language screen clears the saved choice, and the secret
 * room destroys the music player.
 */
using UnityEngine;

public class SceneTransitionManager  {

    const string gameSelectorSceneName = "GameSelector";
    const string resultScreenSceneName = "Result";
    const string titleSceneName = "Title";
    const string matchResultSceneName = "MatchResult";
    const string gameIntroSceneName = "GameIntro";
    const string intermediateSceneName = "IntermediateScreen";
    const string modeSelectSceneName = "ModeSelect";
    const string secretRoomName = "SecretRoom";
    const string languageScreenName = "LanguageScreen";
    /// <summary>
    /// Set in pairs by the title routes: ToTitleScreenWithSwipe skips the intro and keeps the
    /// swipe, ToTitleScreen skips both, ToTitleScreenFromSky keeps the intro and skips the swipe.
    /// </summary>
    public static bool titleWithoutSwipe;
    public static bool titleWithoutIntro=false;

    public static void GoToResultScreen(int judgment)
    {
        Resources.UnloadUnusedAssets();
        // The result data is stored before the scene load begins.
        ResultScreen.SetupResultInformation(judgment);
        Application.LoadLevel(resultScreenSceneName);
    }

    public static void GoToResultScreen(int p1Value, int p2Value, string valueDescribeText, string valueUnitText, int judgment)
    {
        ResultScreen.SetupResultInformation(p1Value, p2Value, valueDescribeText, valueUnitText, judgment);
        Application.LoadLevel(resultScreenSceneName);
        Resources.UnloadUnusedAssets();
    }
    public static void BackToGameSelector()
    {
        Application.LoadLevel(gameSelectorSceneName);
        Resources.UnloadUnusedAssets();
    }
    public static void ToLanguageScreen()
    {
        // Clearing the saved flag makes IsLanguageSet return false until something sets it again.
        SettingsManager.Instance.SetLanguageSet(false);
        Application.LoadLevel(languageScreenName);
        Resources.UnloadUnusedAssets();
    }
    public static void ToTitleScreenWithSwipe()
    {
        titleWithoutIntro = true;
        titleWithoutSwipe = false;
        Application.LoadLevel(titleSceneName);
        Resources.UnloadUnusedAssets();
    }
    public static void ToTitleScreen()
    {
        titleWithoutIntro = true;
        titleWithoutSwipe = true;
        Application.LoadLevel(titleSceneName);
        Resources.UnloadUnusedAssets();
    }
    public static void ToTitleScreenFromSky()
    {
        titleWithoutIntro = false;
        titleWithoutSwipe = true;
        Application.LoadLevel(titleSceneName);
        Resources.UnloadUnusedAssets();
    }
    public static void ToMemorialHall()
    {
        if (MusicPlayer.Instance != null)
        {
            // Destroying the object also clears the cached singleton through its OnDestroy, so a
            // later Instance lookup searches the scene again.
            Object.Destroy(MusicPlayer.Instance.gameObject);
        }
        Application.LoadLevel(secretRoomName);
        Resources.UnloadUnusedAssets();
    }
    public static void ToModeSelect() {
        Application.LoadLevel(modeSelectSceneName);
        Resources.UnloadUnusedAssets();
    }
    public static void ToGameIntro() {
        Application.LoadLevel(gameIntroSceneName);
        Resources.UnloadUnusedAssets();
    }
    public static void ToMatchResult()
    {
        Application.LoadLevel(matchResultSceneName);
        Resources.UnloadUnusedAssets();
    }

    public static void ToIntermediateScreen()
    {
        Application.LoadLevel(intermediateSceneName);
        Resources.UnloadUnusedAssets();
    }

    public static void ToGameScreen(string systemGameName)
    {
        // Loads the current game's own scene, then adds the shared AdditiveGameScene on top of it
        // without unloading the first.
        Application.LoadLevel(MatchManager.CurrentGame.systemGameName);
        Application.LoadLevelAdditive("AdditiveGameScene");
        Resources.UnloadUnusedAssets();
    }
}

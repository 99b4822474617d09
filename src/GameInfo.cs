/*
 * Serializable record for one game, holding localized names, colors, icon, set and number,
 * availability and score fields. GameName picks the name for the current language. PlayCount1P and
 * PlayCount2P read PlayerPrefs counters that GameInfoList.AddPlayCount writes under the same keys.
 */
using System;
using UnityEngine;

[Serializable]
public class GameInfo
{
    public string systemGameName;
    public string englishGameName;
    public string thaiGameName;
    public string japaneseGameName;
    public Color primaryColor;
    public Color secondaryColor;
    public Color tertiaryColor;
    public Sprite gameIcon;
    public int gameSet;
    public int gameNumber;
    public bool isAvailable;
    public int p1ScoreHistory;
    public int p2ScoreHistory;
    public int winner;
    public bool isRandomBanner;
    /// <summary>
    /// Private, so outside code gets instances only by copying or through the object initializer in
    /// GetRandomGameInfo.
    /// </summary>
    private GameInfo()
    {
    }

    /// <summary>
    /// Copies the names, icon, set, number, availability, score history and colors; winner and
    /// isRandomBanner keep their defaults in the copy.
    /// </summary>
    public GameInfo(GameInfo cloneBase)
    {
        this.systemGameName = cloneBase.systemGameName;
        this.englishGameName = cloneBase.englishGameName;
        this.thaiGameName = cloneBase.thaiGameName;
        this.japaneseGameName = cloneBase.japaneseGameName;
        this.gameIcon = cloneBase.gameIcon;
        this.gameSet = cloneBase.gameSet;
        this.gameNumber = cloneBase.gameNumber;
        this.isAvailable = cloneBase.isAvailable;
        this.p1ScoreHistory = cloneBase.p1ScoreHistory;
        this.p2ScoreHistory = cloneBase.p2ScoreHistory;
        this.primaryColor = cloneBase.primaryColor;
        this.secondaryColor = cloneBase.secondaryColor;
        this.tertiaryColor = cloneBase.tertiaryColor;
    }

    public string GameName
    {
        get
        {
            // A random banner gets a fixed label in the chosen language and ignores the stored
            // names.
            if (this.isRandomBanner)
            {
                switch (SettingsManager.language)
                {
                    case LanguageOption.English:
                        return "Random !";

                    case LanguageOption.Thai:
                        return "เล่นแบบสุ่ม !";

                    case LanguageOption.Japanese:
                        return "ランダム !";
                }
                return "Random !";
            }
            switch (SettingsManager.language)
            {
                case LanguageOption.English:
                    return this.englishGameName;

                case LanguageOption.Thai:
                    return this.thaiGameName;

                case LanguageOption.Japanese:
                    return this.japaneseGameName;
            }
            // Any language not handled above falls back to the English name.
            return this.englishGameName;
        }
    }

    public static GameInfo GetRandomGameInfo(Sprite sprite)
    {
        return new GameInfo
        {
            isRandomBanner = true,
            systemGameName = "Random",
            isAvailable = true,
            gameIcon = sprite
        };
    }

    public int PlayCount1P
    {
        get
        {
            // The key is the prefix plus the system name, for example 1PRandom for the random
            // banner; a missing key reads as 0.
            return PlayerPrefs.GetInt("1P" + this.systemGameName, 0);
        }
    }

    public int PlayCount2P
    {
        get
        {
            return PlayerPrefs.GetInt("2P" + this.systemGameName, 0);
        }
    }
}

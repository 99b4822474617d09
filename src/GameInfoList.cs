/*
 * Loads one asset named GameInfoList from Resources on first access and serves two game sets from
 * it. GetInfo stamps each entry's set and 1-based number as it reads, and GetAllInfos relies on
 * that. Name lookups go through a static cache and return copies, while play counts are stored in
 * PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameInfoList : ScriptableObject
{
    public List<GameInfo> gameInfos1;
    public List<GameInfo> gameInfos2;
    private static GameInfoList instance;
    private static Dictionary<string, GameInfo> nameToAllInfos;
    public int totalSet = 2;

    public static GameInfoList Instance
    {
        get
        {
            if (instance == null)
            {
                // Load returns null if the asset is missing, so Instance can be null and loading
                // is retried on the next access.
                instance = (GameInfoList)Resources.Load("GameInfoList");
            }
            return instance;
        }
    }

    public List<GameInfo> GetAllInfos(bool includeNonAvailable = true)
    {
        List<GameInfo> info = new List<GameInfo>();
        for (int i = 0; i < this.gameInfos1.Count; i++)
        {
            if (includeNonAvailable || this.GetInfo(1, i).isAvailable)
            {
                info.Add(this.GetInfo(1, i));
            }
        }

        for (int j = 0; j < this.gameInfos2.Count; j++)
        {
            if (includeNonAvailable || this.GetInfo(2, j).isAvailable)
            {
                info.Add(this.GetInfo(2, j));
            }
        }

        return info;
    }

    public List<GameInfo> GetSetInfo(int setNumber)
    {
        switch (setNumber)
        {
            case 1:
                return this.gameInfos1;

            case 2:
                return this.gameInfos2;
        }
        // An unknown set number logs an error and falls back to set 1.
        Debug.LogError("Set " + setNumber + " does not exist.");
        return this.gameInfos1;
    }

    public GameInfo GetInfoWithName(string systemGameName)
    {
        // The cache is built once, from available games only, and nothing here rebuilds it, so
        // later availability changes are not seen; a duplicate system name makes Add throw.
        if (nameToAllInfos == null)
        {
            nameToAllInfos = new Dictionary<string, GameInfo>();
            List<GameInfo> allInfos = this.GetAllInfos(false);
            foreach (GameInfo info in allInfos)
            {
                nameToAllInfos.Add(info.systemGameName, info);
            }
        }
        GameInfo baseGameInfo;
        nameToAllInfos.TryGetValue(systemGameName, out baseGameInfo);
        if (baseGameInfo == null)
        {
            Debug.Log("This game name does not exist!");
            return null;
        }
        return new GameInfo(baseGameInfo);
    }

    public GameInfo GetInfo(int setNumber, int gameIndex)
    {
        List<GameInfo> list = new List<GameInfo>();
        // Any other set number keeps the empty list, so the bounds check fails and null is
        // returned after the error log.
        switch (setNumber)
        {
            case 1:
                list = this.gameInfos1;
                break;

            case 2:
                list = this.gameInfos2;
                break;
        }
        if (gameIndex < list.Count)
        {
            // Writes into the stored entry, so index 0 of set 2 becomes gameSet 2, gameNumber 1.
            list[gameIndex].gameSet = setNumber;
            list[gameIndex].gameNumber = gameIndex + 1;
            return list[gameIndex];
        }
        Debug.LogError("Games no. " + gameIndex + " in set " + setNumber + " does not exist!");
        return null;
    }

    public void AddPlayCount(string systemGameName)
    {
        // Counts under 1P for AI matches and 2P otherwise, which matches the keys read by the
        // PlayCount properties in GameInfo.
        string prefix = MatchManager.isAi ? "1P" : "2P";
        int playCount = PlayerPrefs.GetInt(prefix + systemGameName, 0);
        playCount++;
        PlayerPrefs.SetInt(prefix + systemGameName, playCount);
        PlayerPrefs.Save();
    }
}

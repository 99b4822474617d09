/*
 * Sends a summary of a finished match to a Parse cloud function. Instance lazily instantiates a
 * prefab loaded from Resources and caches its ParseManager component. SaveFinishMatch turns each
 * GameInfo into a dictionary, wraps the list with device details and starts the "FinishMatch"
 * call.
 */
using UnityEngine;
using System.Collections.Generic;
using Parse;
using System;

public class ParseManager : MonoBehaviour
{

    private static ParseManager instance;

	public static ParseManager Instance
    {
        get
        {
            // The prefab must exist in a Resources folder under this name with a ParseManager
            // attached, or the cast or GetComponent yields null.
            if (instance == null)
            {
                GameObject prefab = (GameObject)Resources.Load("+ParseManager");
                instance = ((GameObject)Instantiate(prefab)).GetComponent<ParseManager>();
            }

            return instance;
        }
    }

    public void SaveFinishMatch(params GameInfo[] gameInfos)
    {
        List<object> gameResultObjects = new List<object>();
        // Produces one entry per game, in argument order; called with no arguments it sends an
        // empty list.
        foreach (GameInfo gameInfo in gameInfos)
        {
            Dictionary<string, object> gameResultDic = new Dictionary<string, object>();
            gameResultDic.Add("gameName", gameInfo.systemGameName);
            gameResultDic.Add("p1Score", gameInfo.p1ScoreHistory);
            gameResultDic.Add("p2Score", gameInfo.p2ScoreHistory);
            gameResultObjects.Add(gameResultDic);
        }

        Dictionary<string, object> finishMatchDic = new Dictionary<string, object>();
        finishMatchDic.Add("gameInfos", gameResultObjects);
        finishMatchDic.Add("deviceModel", SystemInfo.deviceModel);
        finishMatchDic.Add("deviceType", SystemInfo.deviceType.ToString());
        finishMatchDic.Add("deviceUID", SystemInfo.deviceUniqueIdentifier);
        finishMatchDic.Add("OS", SystemInfo.operatingSystem);

        // The returned task is not kept, so this method returns at once and the call's outcome is
        // not observed here.
        ParseCloud.CallFunctionAsync<String>("FinishMatch", finishMatchDic);

    }
}

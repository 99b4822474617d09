/*
 * Draws buttons for game names in two half-screen columns and starts the clicked game; it also
 * caps the frame rate at 60 and lists scene files under the data folder.
 */
using UnityEngine;
using System.IO;


public class GameSelectorGUI : MonoBehaviour
{
	public string[] allGameNames = null;

	void Awake()
	{
		Application.targetFrameRate = 60;
	}

	void OnGUI()
	{
		int sum = 0;
		for ( int i = 0; i < allGameNames.Length; ++i )
		{
			if ( i % 2 == 0 )
			{
				GUILayout.BeginHorizontal();
			}

			if ( GUILayout.Button( allGameNames [ i ], GUILayout.Width( Screen.width / 2 ), GUILayout.Height( Screen.height / 11 ) ) )
			{
				MatchManager.StartNextCustom( allGameNames [ i ] );
			}

			if ( i % 2 != 0 )
			{
				GUILayout.EndHorizontal();
			}


			++sum;
		}

		// An odd count leaves the last row open, so it is closed here; for example, 5 names give
		// rows 0–1, 2–3 and 4.
		if ( sum % 2 != 0 )
		{
			GUILayout.EndHorizontal();
		}
	}

	public static string[] GetAllMiniGameSceneNames()
	{
		string[] scenes = Directory.GetFiles( Application.dataPath + "/-AllGames", "*.unity" );
		for ( int i = 0; i < scenes.Length; ++i )
		{
			scenes [ i ] = Path.GetFileNameWithoutExtension( scenes [ i ] );
		}

		return scenes;
	}
}

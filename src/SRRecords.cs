/*
 * Fills three labels with a set's header, its game names and zero-padded 1P/2P play counts in the
 * current language, and shows or hides the labels together.
 */
using UnityEngine;
using System.Collections.Generic;

public class SRRecords : SingletonMonobehaviour<SRRecords> {

	#region Editors
	/// <summary>
	/// Bracketed hex codes in the label text set the colour; each header switches back to white
	/// with [FFFFFF].
	/// </summary>
	const string headerColor = "FFDD77";
	const string setHeaderColor = "FF8888";
	public UILabel setHeaderLabel;
	public UILabel gameNamesLabel;
	public UILabel playCountsLabel;
	#endregion Editors

	#region Core Functions

	/// <summary>
	/// Display this instance.
	/// </summary>
	/// <param name="setNumber">Set number.</param>
	public void Display (int setNumber)
	{
		List<GameInfo> infos = GameInfoList.Instance.GetSetInfo (setNumber);

		string setStr = string.Empty;
		string gameStr = "[" + headerColor + "]";
		// The counts column gets the same header line plus a blank line, so its rows line up with
		// the game names.
		string countStr = "[" + headerColor + "]1P/2P[FFFFFF]\r\n\r\n";
		setStr += "[" + setHeaderColor + "]";
		// For any language outside these three cases, the set title and game header stay as bare
		// colour codes.
		switch (SettingsManager.language) {
		case LanguageOption.English:
			setStr += "Set " + setNumber;
			gameStr += "Game";
			break;
		case LanguageOption.Thai:
			setStr += "เซต " + setNumber;
			gameStr += "เกม";
			break;
		case LanguageOption.Japanese:
			setStr += "セット " + setNumber;
			gameStr += "ゲーム";
			break;
		}
		gameStr += "[FFFFFF]\r\n\r\n";

		foreach (GameInfo info in infos) {
			switch (SettingsManager.language) {
			case LanguageOption.English:
				gameStr += info.englishGameName;
				break;
			case LanguageOption.Thai:
				gameStr += info.thaiGameName;
				break;
			case LanguageOption.Japanese:
				gameStr += info.englishGameName;
				break;
			}
			gameStr += "\r\n";
			// ToString("000") pads to three digits, so counts of 7 and 12 give "007/012"; counts
			// of 1000 or more print in full.
			countStr += info.PlayCount1P.ToString ("000") + "/" + info.PlayCount2P.ToString ("000") + "\r\n";
		}

		setHeaderLabel.text = setStr;
		gameNamesLabel.text = gameStr;
		playCountsLabel.text = countStr;

		setHeaderLabel.enabled = true;
		gameNamesLabel.enabled = true;
		playCountsLabel.enabled = true;
	}

	/// <summary>
	/// Dismiss this instance.
	/// </summary>
	public void Dismiss ()
	{
		setHeaderLabel.enabled = false;
		gameNamesLabel.enabled = false;
		playCountsLabel.enabled = false;
	}
	#endregion Core Functions
}

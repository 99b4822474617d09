/*
 * Activates candles one at a time in array order as points are scored, and passes speed-up and
 * exit calls to every candle on both sides.
 */
using UnityEngine;

public class CTCandleCollection : SingletonMonobehaviour<CTCandleCollection> {
	public CTCandleKun[] aboves, belows;

	private int aboveCounter, belowCounter;

	/// <summary>
	/// top selects the aboves array; each side's counter advances by one per spawn.
	/// </summary>
	public void Spawn(bool top) {
		if(top) {
			aboves[aboveCounter].Begin();
			aboveCounter ++;
			return;
		}
		belows[belowCounter].Begin();
		belowCounter ++;
	}

	public void SpeedUp() {
		foreach(CTCandleKun i in aboves) {
			i.SpeedUp();
		}
		foreach(CTCandleKun i in belows) {
			i.SpeedUp();
		}
	}

	public void GoHome() {
		foreach(CTCandleKun i in aboves) {
			i.GoHome();
		}
		foreach(CTCandleKun i in belows) {
			i.GoHome();
		}
	}
}

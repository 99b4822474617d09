/*
 * Each frame, every small cookie inside this collider's bounds scores for the player on this side,
 * spawns a candle, plays a sound and is removed.
 */
using UnityEngine;

public class CTCatchingArea : MonoBehaviour {
	public bool upper;

	void Update() {
		foreach(CTSmallCookie ckk in CTSmallCookie.AllSmallCookies) {
			if(!collider.bounds.Contains(ckk.gameObject.transform.position)) continue;

			// The upper area scores for P2 and the lower area for P1.
			if(upper) {
				ScoreManager.Instance.ScoreP2 ++;
				CTCandleCollection.Instance.Spawn(true);
			}
			else {
				ScoreManager.Instance.ScoreP1 ++;
				CTCandleCollection.Instance.Spawn(false);
			}
			SoundEffectPlayer.Instance.PlayCollect();

			ckk.Dest();
		}
	}
}

using UnityEngine;
using System.Collections.Generic;

public class CTSmallCookie : MonoBehaviour {
	static List<CTSmallCookie> allSmallCookies = new List<CTSmallCookie>();

	/// <summary>
	/// A copy of the pieces alive now, so a loop over it may Dest the pieces it meets.
	/// </summary>
	public static IEnumerable<CTSmallCookie> AllSmallCookies {
		get { return allSmallCookies.ToArray(); }
	}

	// Pieces of a special cookie fall upwards, to the upper catcher.
	public bool reversedSide;

	void Awake() {
		allSmallCookies.Add(this);
	}

	void OnDestroy() {
		allSmallCookies.Remove(this);
	}

	public void Dest() {
		// Out of the list at once; Destroy waits until the end of the frame.
		allSmallCookies.Remove(this);
		Destroy(gameObject);
	}
}

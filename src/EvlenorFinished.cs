/*
 * Loads the scene named by toLoad whenever GoToNext is called.
 */
using UnityEngine;

public class EvlenorFinished : MonoBehaviour {

	#region Editors

	public string toLoad;

	#endregion Editors

	public void GoToNext ()
	{
		Application.LoadLevel (toLoad);
	}
}

/*
 * Moves this object horizontally between leftBorder and rightBorder according to the accelerometer
 * x reading.
 */
using UnityEngine;

public class TitleTiltRecognition : SingletonMonobehaviour<TitleTiltRecognition> {

	#region Editors
	public Transform leftBorder;
	public Transform rightBorder;
	public Transform upBorder;
	public Transform downBorder;
	public float horizontalMax;
	public float verticalMax;
	#endregion

	#region CoreVariables
	Transform t;
	#endregion CoreVariables

	#region Monobehaviour Functions
	void Start () {
		t = transform;
	}
	#endregion Monobehaviour Functions

	#region Core Functions
	public void ApplyAccelerometer (Vector3 accelerometer) {
		// InverseLerp clamps, so readings beyond ±horizontalMax pin the object to a border; with
		// horizontalMax 0.5, x = 0.25 maps three quarters of the way right.
		float xPos = Mathf.Lerp (leftBorder.position.x, rightBorder.position.x, Mathf.InverseLerp (-horizontalMax, horizontalMax, accelerometer.x));
		Vector3 temp = t.position;
		temp.x = xPos;
		t.position = temp;
	}
	#endregion Core Functions
}

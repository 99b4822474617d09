/*
 * Holds a float that can be changed freely and later put back, by Reset, to the value it was built
 * with.
 */
using UnityEngine;

public class FloatReset
{
	private float floatValue;
	private float resetValue;
	
	public float value
	{
		get { return floatValue; }
		set { floatValue = value; }
	}
	
	public FloatReset(float resetValue)
	{
		this.floatValue = resetValue;
		this.resetValue = resetValue;
	}

	public void Reset()
	{
		this.floatValue = resetValue;
	}
}

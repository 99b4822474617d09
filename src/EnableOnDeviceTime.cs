/*
 * Once at start, keeps its GameObject active only while the device's local clock lies strictly
 * between two configured dates, each taken at midnight, so the end day itself is excluded.
 */
using UnityEngine;
using System;

public class EnableOnDeviceTime : MonoBehaviour
{
	public int startYear;
	public int startMonth;
	public int startDate;
	
	public int endYear;
	public int endMonth;
	public int endDate;
	
	private void Start()
	{
		DateTime startDateTime = new DateTime(startYear, startMonth, startDate);
		DateTime endDateTime = new DateTime(endYear, endMonth, endDate);
		DateTime deviceDateTime = DateTime.Now;
		
		if(deviceDateTime > startDateTime && deviceDateTime < endDateTime)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}

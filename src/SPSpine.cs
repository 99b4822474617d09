/*
 * Switches a character's Spine animation on spin events. AboutToWin makes later spins use a faster
 * rising animation. After WinFreeze, spin events and rising calls leave the frozen pose alone.
 */
using UnityEngine;

public class SPSpine : BaseSpine
{
	const string standName = "Fencing";
	const string idleName = "Fencing";
	const string risingName = "WaitForAbove";
	
	bool aboutToWin, alreadyWon;
	
	public void AboutToWin()
	{
		aboutToWin = true;
		WinningRising();
	}
	
	public void SpinStarted()
	{
		if(alreadyWon) return;
		if(aboutToWin) WinningRising();
		else Rising();
	}
	
	public void SpinStopped()
	{
		if(alreadyWon) return;
		NotRising();
	}
	
	public void StandStill()
	{
		// A zero time scale holds the stand pose still.
		timeScale = 0f;
		PlaySpine(standName, false);
	}
	
	public void NotRising()
	{
		timeScale = 1f;
		PlaySpine(idleName, true);
	}
	
	public void Rising()
	{
		if(alreadyWon) return;
		timeScale = 1f;
		PlaySpine(risingName, true);
	}
	
	public void WinningRising()
	{
		if(alreadyWon) return;
		timeScale = 1.7f;
		PlaySpine(risingName, true);
	}
	
	public void WinFreeze()
	{
		timeScale = 0f;
		alreadyWon = true;
	}
	
	public void ShockStart()
	{
		timeScale = 1f;
		PlaySpine("EatRecoil", false);
	}
}

/*
 * Animates a stand during spins, playing StandBlink instead of the default clip once Fever has
 * been called; SpinStopped stops whichever clip is playing.
 */
using UnityEngine;

public class SPStand : MonoBehaviour 
{
	public FXAnimation igniteLight;
	
	bool fever;
	
	public void SpinStarted()
	{
		if(fever)
		{
			animation.Play("StandBlink");
		}
		else
		{
			animation.Play();
		}
	}	
	
	public void SpinStopped()
	{
		animation.Stop();
	}
	
	public void Fever()
	{
		igniteLight.Play();
		animation.Play("StandBlink");
		fever = true;
	}
	
	public void OriginalColor()
	{
		GetComponent<SpriteRenderer>().color = Color.white;
	}
}

/*
 * Starts and stops the attached particle system with spin events.
 */
using UnityEngine;

public class SPUpParticle : MonoBehaviour 
{
	public void SpinStarted()
	{
		GetComponent<ParticleSystem>().Play();
	}
	
	public void SpinStopped()
	{
		GetComponent<ParticleSystem>().Stop();
	}
}

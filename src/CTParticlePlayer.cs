/*
 * Moves the critical particle system to a point, then plays it there.
 */
using UnityEngine;

public class CTParticlePlayer : SingletonMonobehaviour<CTParticlePlayer> {
	public ParticleSystem criticalParticle;

	public void PlayCriticalParticle(Vector3 position) {
		criticalParticle.transform.position = position;
		criticalParticle.Play();
	}
}

/*
 * Turns emission on or off for every listed particle system whenever EventManager.StarParticles
 * fires, listening only while the component is enabled.
 */
using UnityEngine;

public class StartParticlesController : MonoBehaviour {
	public ParticleSystem [] Particles;

	void EnableDisableParticles (bool v) {
		for (var i = 0; i < Particles.Length; i++) {
			Particles [i].enableEmission = v;
		}
	}

	public void OnEnable () {
		EventManager.StarParticles += EnableDisableParticles;
	}

	public void OnDisable () {
		EventManager.StarParticles -= EnableDisableParticles;
	}
}

/*
 * Spawns explosion particles through the static Instance, which the most recent Awake sets.
 */
using UnityEngine;

public class ParticleEffectHelper : MonoBehaviour
{
	public static ParticleEffectHelper Instance;	
	public ParticleSystem particleEffect;

	void Awake() {
		if (Instance != null)
			Debug.LogError("Multiple instances of ParticleEffectHelper");
		Instance = this;
	}

	public void Explosion (Vector3 position) {

		// The returned system is ignored; the caller needs only the spawn.
		instantiate (particleEffect, position);
	}

	ParticleSystem instantiate (ParticleSystem prefab, Vector3 position)
	{
		// Each copy is removed after startLifetime seconds, so repeated explosions do not pile up
		// in the scene.
		ParticleSystem newParticleSystem = Instantiate(prefab,position,Quaternion.identity) as ParticleSystem;
		// Make sure it will be destroyed
		Destroy(newParticleSystem.gameObject,newParticleSystem.startLifetime);

		return newParticleSystem;
	}
}

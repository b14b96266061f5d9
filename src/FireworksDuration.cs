/*
 * Randomizes the attached legacy ParticleEmitter's particle lifetime range at start, so each
 * firework instance lasts a different time.
 */
using UnityEngine;

public class FireworksDuration : MonoBehaviour
{
	// Use this for initialization
	void Start () {
        ParticleEmitter emitter = GetComponent<ParticleEmitter>();
        // Short minimum lifetime (0.3–0.5 s) and a much longer maximum (1.8–3.0 s), so particles
        // die off gradually across the burst.
        emitter.minEnergy = Random.Range(0.3f, 0.5f);
        emitter.maxEnergy = Random.Range(1.8f, 3.0f);
	}
}

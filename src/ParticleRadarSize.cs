/*
 * Sizes a radar effect: box mode sets the renderer's length scale to range*0.924, and circle mode
 * sets the particle start size to range*2.
 */
using UnityEngine;

public class ParticleRadarSize : MonoBehaviour {
	public ParticleSystem particle;

	public void ReSize (bool isBox, float range) {
		if(isBox) {
			ParticleSystemRenderer part = particle.GetComponent<ParticleSystemRenderer>();
			part.lengthScale = range * 0.924f;
		} else {
			particle.startSize = range * 2;
		}
    }
}

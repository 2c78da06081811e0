/*
 * Freezes the position of DestroyMagnet particles with a rigidbody that enter this trigger, but
 * only for a random share of them.
 */
using UnityEngine;
using System;

public class ParticleMagnet : MonoBehaviour {
	
	void OnTriggerEnter(Collider other) {
		
		
		// Range(0, 20) yields 0 to 19 and only values above 5 pass, so 14 entries in 20, about 70
		// percent, are frozen.
		if (null != other.rigidbody  
			&& other.tag == PARTICLE_TAG.DestroyMagnet
			&& UnityEngine.Random.Range(0, 20) > 5) { // don't to all DestroyMagnet since it risks the chance of destroy before the player actually bumps
			
			other.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
		}
	}
}

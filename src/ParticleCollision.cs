/*
 * Forwards the particle's physics steps and collisions to the player's movement component, which
 * Awake finds by name.
 */
using UnityEngine;

public class ParticleCollision : MonoBehaviour {
	
	private PlayerMove playerMoveScript;
	
	public Vector3 velocityStored;
	public Vector3 angularVelocityStored;
	
	// Use this for initialization
	void Awake () {			
		playerMoveScript = GameObject.Find("player01").GetComponent(typeof(PlayerMove)) as PlayerMove;
	}
	
	void FixedUpdate() {
		// Objects without a rigidbody skip the per-step callback, but their collisions are still
		// forwarded.
		if (null == rigidbody) {
			return;
		}
	
		playerMoveScript.OnParticleFixedUpdateCallback(rigidbody);
	}
	
	void OnCollisionEnter(Collision col) {
		
		playerMoveScript.OnParticleCollisionEnterCallback(col, rigidbody);
	}
}

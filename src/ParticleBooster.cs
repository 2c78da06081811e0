/*
 * Forwards every trigger entry on this object to the player's movement component, found once in
 * Awake by the object name player01.
 */
using UnityEngine;

public class ParticleBooster : MonoBehaviour {
	
	private PlayerMove playerMoveScript;
	
	// Use this for initialization
	void Awake () {			
		playerMoveScript = GameObject.Find("player01").GetComponent(typeof(PlayerMove)) as PlayerMove;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider other) {
		playerMoveScript.OnParticleBoosterCallback(other);
	}
}

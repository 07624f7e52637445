/*
 * Switches the beaver to Swim when a collider carrying DisasterFlood enters this trigger, and back
 * to Idle when it leaves.
 */
using UnityEngine;

public class BeaverFloodTrigger : MonoBehaviour {
	
	public Beaver beaver;
	
	private void OnTriggerEnter (Collider collider) {
		if (collider.GetComponent<DisasterFlood>() != null) {
			beaver.PlayAnim("Swim");
		}
	}
	
	private void OnTriggerExit (Collider collider) {
		if (collider.GetComponent<DisasterFlood>() != null) {
			beaver.PlayAnim("Idle");
		}
	}
	
}

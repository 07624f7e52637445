/*
 * Whenever an Item enters this trigger while the game is unpaused, it takes the "AlienBeam" damage
 * for its type.
 */
using UnityEngine;

public class ComponentAlienBeamExplosion : MonoBehaviour {
	
	private void OnTriggerEnter(Collider collider)
	{
		Item item = collider.gameObject.GetComponent<Item>();
		if(!GUIManager.isPause && item != null)
		{
			item.changeLife(ItemManager.getDamage("AlienBeam", item.getType()));
		}		
	}
	
}

/*
 * Tracks the Items inside a water trigger and pushes each one upward on every physics step while
 * it is inside. Enter and exit events keep the list current. A self-restarting coroutine damages
 * each listed item every three seconds with twice the "Rain" damage for its type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaterForce : MonoBehaviour {
	
	private List<Item> itemsInWater;
		
	private void Start()
	{
		itemsInWater = new List<Item>();
		StartCoroutine(ApplyDmg());
	}
	
	IEnumerator ApplyDmg()
	{
		yield return new WaitForSeconds(3f);
		
		foreach(Item i in itemsInWater)
		{
			// Skips listed items that have since been destroyed.
			if(i)
				i.changeLife(ItemManager.getDamage("Rain", i.getType()) * 2);
		}
		StartCoroutine(ApplyDmg());		
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		Item item = collider.GetComponent<Item>();
		if(item && !itemsInWater.Contains(item))
		{
			itemsInWater.Add(item);
		}
	}
	
	private void OnTriggerExit(Collider collider)
	{
		Item item = collider.GetComponent<Item>();
		if(item && itemsInWater.Contains(item))
		{
			itemsInWater.Remove(item);
		}
	}
	
	private void OnTriggerStay(Collider collider)
	{
		Item item = collider.GetComponent<Item>();
		if(item)
		{
			// The upward force is mass times gravity times 1.15, so it outweighs gravity by 15%
			// and the item rises.
			collider.rigidbody.AddForce(-Physics.gravity * collider.rigidbody.mass * 1.15f);
		}
	}
	
}

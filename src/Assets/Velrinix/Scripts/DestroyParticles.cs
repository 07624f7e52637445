/*
 * Turns off emission on each listed particle object so live particles can finish, then destroys
 * those objects and this one two seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class DestroyParticles : MonoBehaviour {
	
	public List<GameObject> list = new List<GameObject>();
	
	public void destroyParticles()
	{
		foreach(GameObject go in list) 
		{
			if(go)
			{
				go.GetComponent<ParticleSystem>().enableEmission = false;
				Destroy(go, 2f);
			}
		}
		
		Destroy(gameObject, 2f);
	}
	
}

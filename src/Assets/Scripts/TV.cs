using UnityEngine;
using System.Collections.Generic;

public class TV : MonoBehaviour {
	public List<GameObject> sparks;
	private Item item;
	private int currLife;
	private Transform transform;
	
	/// <summary>
	/// the light go
	/// </summary>
	public GameObject light;
	
	void Awake() {
		transform = GetComponent<Transform>();	
		
	}
	
	void Start () {
		item = GetComponent<Item>();
		// Baseline for detecting life changes.
		currLife = item.life;
		
		// hide the light
		light.SetActiveRecursively(false);
	}
	
	void Update () {
		// Any change, damage or healing, spawns one random spark that is parented so it follows
		// the TV. sparks must not be empty.
		if(currLife != item.life) { // verify if the life has changed
			GameObject go = (GameObject) Instantiate(sparks[Random.Range(0, sparks.Count)], transform.position + Vector3.back, transform.rotation);
			go.transform.parent = transform;
			
			Destroy (go, 0.5f);
		}
		currLife = item.life;
		
		// lite up during the night
		if(Clock.getTime() < Clock.Instance.nightTimer && Clock.getDay() != 1) {
			if(!light.active) {
				light.SetActiveRecursively(true);
			}
		}
		else {
			if(light.active) {
				light.SetActiveRecursively(false);
			}
		}
	}
}

/*
 * Sways the object sideways by 0.01 units per frame, reversing direction every 3 seconds.
 */
using UnityEngine;

public class Waves : MonoBehaviour {
	
	private Transform transform;
	private float timer = 3;
	public float direction = 1;
		
	void Awake () {
		transform = GetComponent<Transform>();
	}
	
	void Update () {
		timer -= Time.deltaTime;
		
		if(timer < 0) {
			timer = 3;
			direction *= -1;
		}
		
		transform.Translate(Vector3.right * 0.01f * direction);
	}
}

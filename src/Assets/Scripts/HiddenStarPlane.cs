/*
 * Flies the plane left on day 7 and destroys it afterwards; a click reports its hidden star unless
 * already stored.
 */
using UnityEngine;

public class HiddenStarPlane : MonoBehaviour {
	void FixedUpdate () {
		if(Clock.getDay() == 7) {
			transform.Translate(Vector3.left * 0.2f);
		}
		else if(Clock.getDay() > 7) {
			Destroy(gameObject);
		}
	}
	
	void OnMouseUp() {
		if(!PlayerPrefs.HasKey("HiddenStar_Plane")) {
			GameManager.Instance.FoundHiddenStar("HiddenStar_Plane", transform.position - Vector3.forward * 5);
		}
	}
}

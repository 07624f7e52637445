/*
 * Removes the corner forecast icon on the frame a new day begins.
 */
using UnityEngine;

public class ForecastIcon : MonoBehaviour {

	void Update () {
		if(Clock.justNight){
			Destroy(gameObject);				
		}
	}
}

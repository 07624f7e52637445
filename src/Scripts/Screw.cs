/*
 * Spins the object about z over 0.9 s and plays the screw sound when it appears.
 */
using UnityEngine;

public class Screw : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		iTween.RotateBy(gameObject, new Vector3(0, 0, 10), 0.9f);
		AudioManager.Instance.PlayAudioClip("screw");

	}

}

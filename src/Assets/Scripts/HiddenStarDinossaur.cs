/*
 * Shows the opened texture for an already collected star; GetStar reports it to GameManager, then
 * removes this component to block repeats.
 */
using UnityEngine;

public class HiddenStarDinossaur : MonoBehaviour {
	public Texture textureOpen;
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.HasKey("HiddenStar_Dinossaur")) {
			renderer.material.SetTexture("_MainTex", textureOpen);
			Destroy (this);
		}
	}

	void GetStar () {
		renderer.material.SetTexture("_MainTex", textureOpen);
		GameManager.Instance.FoundHiddenStar("HiddenStar_Dinossaur", transform.position - Vector3.forward * 2 + Vector3.up);
		Destroy(this);
	}
}

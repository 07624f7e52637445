/*
 * Scrolls two cloud textures sideways in opposite directions, looping every time seconds
 * regardless of time scale.
 */
using UnityEngine;

public class CloudAnimation : MonoBehaviour {

	public Renderer cloud1;
	public Renderer cloud2;
	public float time = 15f;
	
	// Use this for initialization
	void Start () {
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", time, "looptype", iTween.LoopType.loop, "easetype", iTween.EaseType.linear, "onupdate", "TweenTexture", "ignoretimescale", true));
	}
	
	void TweenTexture(float value) {
		cloud1.material.SetTextureOffset("_MainTex", new Vector3(value, 0.02f, 0f));
		// 1 - value mirrors cloud1's offset, so the two layers move against each other.
		cloud2.material.SetTextureOffset("_MainTex", new Vector3(1 - value, 0.02f, 0f));
	}
	
}

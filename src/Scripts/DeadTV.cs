/*
 * Flies the object over 6 s to a point offset from the main camera, then bobs it 2.2 units up and
 * down every 3 s, while cycling the wing textures every 0.1 s. All the motion ignores or bypasses
 * time scale, so it keeps running when Time.timeScale is 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeadTV : MonoBehaviour {

	public Renderer wings;
	public List<Texture2D> wingsTextures;
	private int wingsIndex = 0;
	private float lastTime;
	private float timer = 0.1f;
	
	// Use this for initialization
	void Start () {
		
		// Screens 480 or 960 wide, and iPhone, use a nearer x offset of 11.9 instead of 15.9.
		if(Screen.width == 480 || Screen.width == 960 || Application.platform == RuntimePlatform.IPhonePlayer)
			iTween.MoveTo(gameObject, iTween.Hash("position", Camera.mainCamera.transform.position + new Vector3(11.9f, -3.2f, 0.5f), "time", 6f, "oncomplete", "TweenTV", "easetype", iTween.EaseType.easeInOutSine, "ignoretimescale", true));
		else
			iTween.MoveTo(gameObject, iTween.Hash("position", Camera.mainCamera.transform.position + new Vector3(15.9f, -3.2f, 0.5f), "time", 6f, "oncomplete", "TweenTV", "easetype", iTween.EaseType.easeInOutSine, "ignoretimescale", true));
		
		lastTime = Time.realtimeSinceStartup;
	}
	
	void TweenTV() {
		iTween.MoveTo(gameObject, iTween.Hash("position", transform.position + new Vector3(0, 2.2f, 0), "time", 3f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutSine, "ignoretimescale", true));
	}
	
	void Update () {
		timer -= Time.realtimeSinceStartup - lastTime;
		lastTime = Time.realtimeSinceStartup;
		
		if(timer <= 0) {
			// Repeat wraps the index: with 3 textures, index 2 steps to 0.
			wingsIndex = Mathf.RoundToInt(Mathf.Repeat(wingsIndex + 1, wingsTextures.Count));
			wings.material.SetTexture("_MainTex", wingsTextures[wingsIndex]);
			timer = 0.1f;
		}
	}
}

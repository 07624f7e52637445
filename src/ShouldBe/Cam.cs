/*
 * Sets up the HUD camera. On screens 480 or 960 wide and on iPhone, it shrinks, zooms and lowers
 * the view. It then shows the objectives screen, which hides the HUD and freezes the game until
 * any key is pressed or 5 s of real time pass, whichever comes first. Closing the screen restores
 * the HUD and flies copies of three stars to the star counter, and the camera's rest position is
 * kept for shake and reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cam : MonoBehaviour {
	
	private Vector3 initialPosition;
	public float cameraPositionDeltaY;
	public float cameraShakeSpeed;
	
	//ObjectivesScreen
	bool showObjectives;
	List<GameObject> hudGOs;

	// Use this for initialization
	void Start () {
		if(Screen.width == 480 || Screen.width == 960 || Application.platform == RuntimePlatform.IPhonePlayer) {
			transform.localScale = new Vector3(0.7f, 0.7f, 1);
			camera.orthographicSize *= 0.72f;
			transform.Translate(Vector3.down * 5.5f);
		}
		hudGOs = new List<GameObject>();
		hudGOs.Add(GetComponentInChildren<ClockGUI>().gameObject);
		hudGOs.Add(GetComponentInChildren<MoneyHUD>().gameObject);
		hudGOs.Add(GetComponentInChildren<TotalStarsHUD>().gameObject);
		StartCoroutine(ShowObjectives());
		// Recorded after the small-screen move, so shake and reset return to the adjusted
		// position.
		initialPosition = transform.position;
	}
	
	void Update() {
		if (showObjectives && Input.anyKeyDown) {
			HideObjectives();
		}
	}
	
	IEnumerator ShowObjectives() {
		// Counted in real time, so the waits do not depend on Time.timeScale.
		float pauseEndTime = Time.realtimeSinceStartup + 0.1f;
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}
		showObjectives = true;
		GetComponentInChildren<PauseGUI>().objectivesGUI.SetActiveRecursively(true);
		GetComponentInChildren<PauseGUI>().pauseButtonOff.SetActiveRecursively(false);
		hudGOs.ForEach(delegate(GameObject obj) {
			obj.SetActiveRecursively(false);
		});
		GUIManager.FreezeGame(true);
		
		pauseEndTime = Time.realtimeSinceStartup + 5.0f;
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}
		HideObjectives();
	}
	
	private void HideObjectives() {
		// The flag makes the second call do nothing, whether that call comes from the timer or
		// from a key press.
		if (showObjectives) {
			showObjectives = false;
			GetComponentInChildren<PauseGUI>().objectivesGUI.SetActiveRecursively(false);
			GetComponentInChildren<PauseGUI>().pauseButtonOff.SetActiveRecursively(true);
			hudGOs.ForEach(delegate(GameObject obj) {
				obj.SetActiveRecursively(true);
			});
			GUIManager.FreezeGame(false);
			Transform list = transform.FindChild("PauseGUI/PauseScreen/ObjectivesGUI/ObjectivesList");
			Vector3 pos = transform.FindChild("TotalStarsHUD").position;
			// Copies of the listed stars are animated, leaving the originals in place. Each copy
			// is destroyed when its 1.5 s move ends.
			GameObject star1 = Instantiate(list.FindChild("star_1").gameObject) as GameObject;
			GameObject star2 = Instantiate(list.FindChild("star_2").gameObject) as GameObject;
			GameObject star3 = Instantiate(list.FindChild("star_3").gameObject) as GameObject;
			foreach (GameObject star in new GameObject[] { star1, star2, star3 })
				star.SetActiveRecursively(true);
			iTween.MoveTo(star1, pos, 1.5f);
			iTween.MoveTo(star2, pos, 1.5f);
			iTween.MoveTo(star3, pos, 1.5f);
			Destroy(star1, 1.5f);
			Destroy(star2, 1.5f);
			Destroy(star3, 1.5f);
			GetComponentInChildren<TotalStarsHUD>().RotateAndScaleStar();
		}
	}
	
	public void TweenOrtSize(float value) {
		camera.orthographicSize = value;
	}
	
	public void shake() {
		if(GameManager.Instance.gameOver || GUIManager.isPause) return;
		
		// The offset is random between 0 and cameraShakeSpeed times intensity, capped at half of
		// cameraPositionDeltaY. Speed 2, intensity 3 and delta 4 give 6, which is capped to 2.
		// Only y moves.
		float shakeSpeed = Random.Range(0, Mathf.Clamp(cameraShakeSpeed * DisasterManager.getIntensity(), 0, cameraPositionDeltaY/2));
		transform.position = new Vector3(initialPosition.x, initialPosition.y + shakeSpeed, initialPosition.z);
	}
	
	public void reset() {
		gameObject.transform.position = initialPosition;
	}
	
}

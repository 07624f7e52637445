/*
 * Fades a tutorial image in, holds it, fades it out and then destroys the object. The Timer
 * coroutine sets a target alpha and a lerp rate, and FixedUpdate applies them to the material's
 * _TintColor. HideTutorial skips straight to the fade-out.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {
	
	public GameObject image;
	float targetAlpha;
	
	float timerAlpha;
	
	// Use this for initialization
	void Start () {
		StartCoroutine("Timer");
	}
	
	void FixedUpdate()
	{
		Color newColor = image.renderer.material.GetColor("_TintColor");
		// Each physics step moves the alpha a fixed fraction of the remaining gap. With a rate of
		// 0.05 it covers 5% per step; with a rate of 1 it snaps to the target.
		newColor.a = Mathf.Lerp(newColor.a, targetAlpha, timerAlpha);
		image.renderer.material.SetColor("_TintColor", newColor);
	}
	
	void HideTutorial()
	{
		StopCoroutine("Timer");
		timerAlpha = 0.05f;
		targetAlpha = 0;
		Destroy(gameObject, 2f);
	}
	
	IEnumerator Timer()
	{
		timerAlpha = 1f;
		targetAlpha = 0f;
		
		yield return new WaitForSeconds(1f);
		timerAlpha = .05f;
		targetAlpha = 0.5f;
		
		yield return new WaitForSeconds(6f);
		timerAlpha = 0.05f;
		targetAlpha = 0f;
		
		Destroy(gameObject, 2f);
	}
	
}

/*
 * Offers display helpers: CreateNumber builds a number from per-digit prefabs under one parent,
 * and FadeTo is a coroutine fading a material's alpha.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Helper : MonoBehaviour {
	
	// Singleton: not used yet but can be.
	private static Helper instance = null;
	public static Helper Instance{
		get{
			return instance;
		}
	}
	
	/// <summary>
	/// Both lists need prefabs for digits 0 to 9 at matching indexes, plus an extra prefab at index
	/// 10 used when isNotDefault is set.
	/// </summary>
	public List <GameObject> numbers;
	public List <GameObject> numbersDamage;
	
	void Awake () {
		instance = this;
	}
	
	// Creates a parent GameObject containing game objects, each one representing a digit
	public GameObject CreateNumber (int number, Color color, bool alignRight, string type, bool isNotDefault) {
		number = Mathf.Abs(number);
		
		// creates the parent
		GameObject parent = new GameObject(number.ToString());
				
		// creates each child, combining then to form a number
		GameObject son;
		int digits = 0;
		while (true) {
			// Digits are placed units first, each 1.3 to the left of the previous: 472 puts 2 at
			// 0, 7 at -1.3 and 4 at -2.6. A zero still passes once.
			int extrato = number%10;
			
			if(type.Equals("Default") || type.Equals("Money")) {
				son = (GameObject) Instantiate(numbers[extrato]);
			}
			else {
				son = (GameObject) Instantiate(numbersDamage[extrato]);
			}
			
			son.transform.parent = parent.transform;
			son.transform.localPosition = new Vector3(digits * -1.3f,0,0);
			
			son.renderer.material.SetColor("_TintColor", color);
			
			digits++;
			if(number < 10) {
				break;
			}
			number = number/10;
		}	
			
		if(isNotDefault) {
			if(type.Equals("Damage")) {
				son = (GameObject) Instantiate(numbersDamage[10]);
			}
			else if(type.Equals("Money")) {
				son = (GameObject) Instantiate(numbers[10]);
			}
			
			
			son.transform.parent = parent.transform;
			son.transform.localPosition = new Vector3(digits * -1.3f,0,0);
			
			son.renderer.material.SetColor("_TintColor", color);	
		}

		if(alignRight) {
			Transform[] children = parent.transform.GetComponentsInChildren<Transform>();
			foreach (Transform child in children) {
			   if(child != parent.transform) {	
			   	// Shifting by (digits-1)*1.3 puts the highest digit at x 0. The parent is skipped
			   	// because GetComponentsInChildren includes it.
			   	child.localPosition = new Vector3((digits - 1) * 1.3f,0,0) + child.localPosition;
			   }
			}
		}
		
		return parent;
	}
	
	// fades a sprite/texture (works with both!!)
	public IEnumerator FadeTo(GameObject go, float alphaValue, float timer) {
		Color c = go.renderer.material.color;
		float curTime = timer;
		
		while(true){
			curTime -= Time.deltaTime;
			// curTime/timer falls from 1 to 0, so alpha goes from 1 to alphaValue whatever it
			// started at; with timer 2 it is halfway after one second.
			c.a = Mathf.Lerp(alphaValue, 1.0f, curTime/timer);
			
			if(!go)
					yield break;
				
			go.renderer.material.color = c;
			
			if(curTime <= 0)
				break;
			
			yield return 1;
		}
		
	}
}

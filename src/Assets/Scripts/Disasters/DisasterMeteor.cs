/*
 * Throws meteor rocks at the TV during a cataclysm day's ending and spaces a fixed number of them
 * over the ending time. Each instance that starts grows the shared static size by deltaSize,
 * clamped between minSize and maxSize, until resetMeteorSize sets it back.
 */
using UnityEngine;
using System.Collections;

public class DisasterMeteor : MonoBehaviour {
	
	public float meteorSpeed;
	public float deltaPosX;
	public float fixedValue;
	public Vector3 deltaSize, minSize, maxSize;
	
	private static Vector3 currentSize;
	private Vector3 tempVector;
	private bool isMeteor;
	private int quantity;
	
	private float meteorTimer
	{
		get{ return Clock.getFullDayTime()-Clock.getTime(); }
	}
	
	private bool fromLeft{
		get{ 
				int v = Random.Range(0,2);
				if(v > 0)
					return true;
				return false;
			}
	}
	
	// Use this for initialization
	void Start () {
		// Day 3 gives floor(1.5) = 1 and day 8 gives 4; from day 10 on, the clamp holds it at 5.
		quantity+=Mathf.Clamp(Mathf.FloorToInt(DisasterManager.getIntensity()*10), 1, 5);
		isMeteor = false;
		intensifyDeltaSize();
	}
	
	// Update is called once per frame
	void Update () {
		if (!GUIManager.isPause && !isMeteor)
		{
			StartCoroutine(startMeteor());
		}
	}
	
	public void intensifyDeltaSize()
	{
		tempVector = getCurrentSize()+deltaSize;
		setCurrentSize(
			new Vector3(Mathf.Clamp(tempVector.x, minSize.x, maxSize.x),Mathf.Clamp(tempVector.y, minSize.y, maxSize.y), 0)
		);
	}
	
	public static void setCurrentSize(Vector3 newSize)	
	{
		currentSize = newSize;
	}
	
	public static Vector3 getCurrentSize()
	{
		return currentSize;
	}
	
	private IEnumerator startMeteor()
	{
		isMeteor = true;
		yield return new WaitForSeconds(1);
		if (Clock.Instance.isDayEnding)
		{
			for (int i = 0; i < quantity; i++)
			{
				GameObject go = (GameObject) Instantiate(Resources.Load("Prefabs/Disasters/Meteor/MeteorRock"), 
					new Vector3(Random.Range(DisasterManager.getMinX()-deltaPosX, DisasterManager.getMaxX()+deltaPosX), Random.Range(DisasterManager.getMinY(), DisasterManager.getMaxY()),0), Quaternion.Euler(new Vector3(0,0,Random.Range(0,360))));
				go.transform.position += -Vector3.forward;
				// The velocity is 0.7 times the offset to the TV, so every rock reaches it in
				// about 1.4 seconds, whatever its distance.
				go.rigidbody.velocity = (GameManager.Instance.tv.transform.position - go.transform.position) * 0.7f;
				go.transform.localScale = getCurrentSize();
				go.rigidbody.useGravity = false;
				// Rocks are spread over dayEndingTime minus 1 s, so 11 s with 5 rocks gives one
				// every 2 s.
				yield return new WaitForSeconds((Clock.Instance.dayEndingTime-1)/quantity);
			}
		}
		else
			StartCoroutine(startMeteor());
	}
	
	public static void resetMeteorSize()
	{
		currentSize = new Vector3(53.3f, 50.3f, 0);
	}
}

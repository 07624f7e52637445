/*
 * Spawns raindrops across the play area while the Clock's cataclysm lasts: light rain before the
 * day ending and heavier rain during it. Update starts instantiateDrop once, and it then reruns
 * itself each second. Each run sets the static cap and spawns a batch only while the static
 * raindrop count is at or under that cap. removeRaindrop lowers the count. random, fixed per
 * instance, sets the drift: 0 right, 1 left, 2 straight down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DisasterRain : MonoBehaviour
{
	public float raindropSpeed;
	public float deltaPosX;
	public float rainIntensity;
	public float minQuantity;
	public List<Texture2D> cloudTexture = new List<Texture2D>();
	
	private static int raindrop;
	private static float valueToQuantity;
	private float maxQuantity;
	private float dropsPerSecond, tempDropsPerSecond;
	private bool isRaining, starting;
	private int random = Random.Range(0, 3);
	
	void Awake()
	{
		// A rainIntensity of 100 at intensity 0.5 gives a cap of 90, and a DayStartsEndingTime of
		// 30 then gives 3 drops per second.
		maxQuantity = Mathf.Clamp(40 + (rainIntensity*DisasterManager.getIntensity()), 0, 150);
		dropsPerSecond = maxQuantity/Clock.Instance.DayStartsEndingTime();
		tempDropsPerSecond = dropsPerSecond;
	}
	
	// Use this for initialization
	void Start () {
		raindrop = 0;
		valueToQuantity  = 0;
		isRaining = false;
		starting = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (!GUIManager.isPause && !isRaining)
			startRaining();
	}
	
	public static int getRaindropCount(){
		return raindrop;
	}
	
	public static void removeRaindrop(){
		raindrop--;
	}
	
	public static void setMaxDrops(float value)
	{
		valueToQuantity = value;
	}
	
	public static float getMaxDrops()
	{
		return valueToQuantity;
	}

	private void startRaining()
	{
		isRaining = true;
		
		StartCoroutine(instantiateDrop(random));
	}
	
	private IEnumerator instantiateDrop(int value)
	{
		if (Clock.cataclysm){
			if (!Clock.Instance.isDayEnding)
				setMaxDrops(minQuantity);
			else{
				if (starting)
					AudioManager.Instance.PlayAudioClip("thunder");
				starting = false;
				setMaxDrops(maxQuantity);
			}
			if (getRaindropCount() <= getMaxDrops()) {
				int i = 0;
				if (starting)
					dropsPerSecond = 1; 
				else
					dropsPerSecond = tempDropsPerSecond;
				// The loop runs while i <= dropsPerSecond, so a rate of 3 spawns 4 drops and the
				// pre-ending rate of 1 spawns 2.
				while (i <= dropsPerSecond){
					raindrop++;
					if(random == 0)
					{
						GameObject go = (GameObject) Instantiate(Resources.Load("Prefabs/Disasters/Rain/Raindrop"),
							new Vector3(Random.Range(DisasterManager.getMinX()-deltaPosX, DisasterManager.getMaxX()-deltaPosX), Random.Range(DisasterManager.getMinY(),DisasterManager.getMaxY()),0), Quaternion.Euler(0, 0, 30));
						go.rigidbody.useGravity = false;
						go.rigidbody.velocity = ((Vector3.right*raindropSpeed) + (-Vector3.up*20));
					}
					else if (random == 1)
					{
						GameObject go = (GameObject) Instantiate(Resources.Load("Prefabs/Disasters/Rain/Raindrop"),
							new Vector3(Random.Range(DisasterManager.getMinX()+deltaPosX, DisasterManager.getMaxX()+deltaPosX), Random.Range(DisasterManager.getMinY(),DisasterManager.getMaxY()),0), Quaternion.Euler(0, 0, 330));
						go.rigidbody.useGravity = false;
						go.rigidbody.velocity = ((-Vector3.right*raindropSpeed) + (-Vector3.up*20));	
					}
					if(random==2)
					{
						GameObject go = (GameObject) Instantiate(Resources.Load("Prefabs/Disasters/Rain/Raindrop"),
							new Vector3(Random.Range(DisasterManager.getMinX(), DisasterManager.getMaxX()), Random.Range(DisasterManager.getMinY(),DisasterManager.getMaxY()),0), new Quaternion(0, 0, 0, 0));
						go.rigidbody.useGravity = false;
						go.rigidbody.velocity = (-Vector3.up*20);	
					}
					i++;
				}
			}
		// When the cataclysm is off, the coroutine ends; isRaining stays true, so this instance
		// does not start it again.
		yield return new WaitForSeconds(1);
		StartCoroutine(instantiateDrop(value));
		} else
			yield break;
	}
	
}

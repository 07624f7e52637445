/*
 * Spawns snowballs during the Clock's cataclysm in the same way as rain. The cap is minQuantity
 * before the day ending, then maxQuantity at a steadier rate, checked once a second against the
 * static snow count. The value passed in, fixed per instance, sets the drift: 0 right, 1 left, 2
 * straight down. Every ball gets a random spin about z.
 */
using UnityEngine;
using System.Collections;

public class DisasterSnow : MonoBehaviour
{
	public float snowSpeed;
	public float deltaPosX;
	public float snowIntensity;
	public float minQuantity;
	
	private static int snow;
	private static float valueToQuantity;
	private float maxQuantity;
	private float dropsPerSecond, tempDropsPerSecond;
	private bool isSnowing, starting;
	private int random = Random.Range(0, 3);
	
	void Awake()
	{
		// The base is 20 and the cap 100. A snowIntensity of 100 at intensity 0.5 gives 70, and a
		// DayStartsEndingTime of 35 then gives 2 per second.
		maxQuantity = Mathf.Clamp(20 + (snowIntensity*DisasterManager.getIntensity()), 0, 100);
		dropsPerSecond = maxQuantity/Clock.Instance.DayStartsEndingTime();
		tempDropsPerSecond = dropsPerSecond;
	}
	
	// Use this for initialization
	void Start () {
		// The count and the cap are static and shared between instances, so Start resets both.
		snow = 0;
		valueToQuantity  = 0;
		isSnowing = false;
		starting = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (!GUIManager.isPause && !isSnowing)
			startSnowing();
	}
	
	public static int getSnowCount(){
		return snow;
	}
	
	public static void removeSnow(){
		snow--;
	}
	
	/// <summary>
	/// Starts the snow.
	/// </summary>
	private void startSnowing()
	{
		isSnowing = true;
		StartCoroutine(instantiateSnowflake(random));
	}
	
	public static void setMaxDrops(float value)
	{
		valueToQuantity = value;
	}
	
	public static float getMaxDrops()
	{
		return valueToQuantity;
	}
	
	private IEnumerator instantiateSnowflake(int value)
	{
		if (Clock.cataclysm)
		{
			if(!Clock.Instance.isDayEnding)
				setMaxDrops(minQuantity);
			else
			{
				// Once the ending starts, starting stays false, so later ticks keep the full rate.
				starting = false;
				setMaxDrops(maxQuantity);
			}
			
			// The cap is checked before the batch, so the count can end above it by up to one
			// batch.
			if (getSnowCount() <= getMaxDrops()){
				int i = 0;
				if(starting)
					dropsPerSecond = 1; 
				else
					dropsPerSecond = tempDropsPerSecond;
				// i runs from 0 to dropsPerSecond inclusive, so a rate of 2 spawns 3 balls and the
				// pre-ending rate of 1 spawns 2.
				while (i <= dropsPerSecond){
					snow++;
					if(value == 0)
					{
						GameObject go = (GameObject) Instantiate(Resources.Load("Prefabs/Disasters/Snow/SnowBall"),
							new Vector3(Random.Range(DisasterManager.getMinX()-deltaPosX, DisasterManager.getMaxX()-deltaPosX), Random.Range(DisasterManager.getMinY(),DisasterManager.getMaxY()),0), Quaternion.Euler(0, 180, Random.Range(0, 360)));
						go.rigidbody.useGravity = false;
						go.rigidbody.velocity = ((Vector3.right*snowSpeed) + (-Vector3.up*20));
					}
					else if (value == 1)
					{
						GameObject go = (GameObject) Instantiate(Resources.Load("Prefabs/Disasters/Snow/SnowBall"),
							new Vector3(Random.Range(DisasterManager.getMinX()+deltaPosX, DisasterManager.getMaxX()+deltaPosX), Random.Range(DisasterManager.getMinY(),DisasterManager.getMaxY()),0),  Quaternion.Euler(0, 180, Random.Range(0, 360)));
						go.rigidbody.useGravity = false;
						go.rigidbody.velocity = ((-Vector3.right*snowSpeed) + (-Vector3.up*20));	
					}
					if(value == 2)
					{
						GameObject go = (GameObject) Instantiate(Resources.Load("Prefabs/Disasters/Snow/SnowBall"),
							new Vector3(Random.Range(DisasterManager.getMinX(), DisasterManager.getMaxX()), Random.Range(DisasterManager.getMinY(),DisasterManager.getMaxY()),0), Quaternion.Euler(0, 180, Random.Range(0, 360)));
						go.rigidbody.useGravity = false;
						go.rigidbody.velocity = (-Vector3.up*20);	
					}
					i++;
				}
			}
			yield return new WaitForSeconds(1);
			StartCoroutine(instantiateSnowflake(value));
		}
		else
			yield break;
	}
}

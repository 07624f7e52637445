/*
 * Sends grasshopper bugs flying across the screen from one side, chosen per instance by random: 0
 * starts them on the left, 1 on the right. Before the day ending, tinyGrasshopperWave sends one
 * bug every 5 seconds. It stops for good the first time it finds the ending begun or no cataclysm.
 * During the ending, Update spawns one bug per frame until the static grasshopper count passes its
 * cap.
 */
using UnityEngine;
using System.Collections;

public class DisasterGrasshopper : MonoBehaviour {
	
	public float grasshopperSpeed;
	public float deltaPosX, instantiatePositionMinY, instantiatePositionMaxY;
	
	/// <summary>
	/// Counts the bugs spawned by Update. Start resets it to 0, and tinyGrasshopperWave does not
	/// add to it.
	/// </summary>
	private static int grasshopper;
	private bool isGrasshopper;
	private int random = Random.Range(0, 2);
	
	private float grasshopperTimer
	{
		get
		{
			return Clock.getFullDayTime() - Clock.getTime();
		}
	}
	
	// Use this for initialization
	void Start(){
		grasshopper = 0;
		isGrasshopper = false;
		
		StartCoroutine(tinyGrasshopperWave());
	}
	
	// Update is called once per frame
	void Update () {
		if (!GUIManager.isPause){
			if (!isGrasshopper) {startGrasshopper();}
			else if (Clock.cataclysm && Clock.Instance.isDayEnding && getGrasshopperCount() <= 400f * DisasterManager.getIntensity())
			{
				grasshopper++;
				if(random == 0){
					GameObject go = (GameObject) Instantiate(Resources.Load("Prefabs/Disasters/Grasshopper/GrasshopperBug"),
						new Vector3(Random.Range(DisasterManager.getMinX()-deltaPosX, DisasterManager.getMinX()), Random.Range(instantiatePositionMinY,instantiatePositionMaxY),0), Quaternion.Euler(0, 180, 0));
					// Gravity is off, so the bug keeps the straight rightward velocity set next.
					go.rigidbody.useGravity = false;
					go.rigidbody.velocity = Vector3.right * grasshopperSpeed;
				}
				else if(random == 1){
					GameObject go = (GameObject) Instantiate(Resources.Load("Prefabs/Disasters/Grasshopper/GrasshopperBug"),
						new Vector3(Random.Range(DisasterManager.getMaxX()+deltaPosX, DisasterManager.getMaxX()), Random.Range(instantiatePositionMinY,instantiatePositionMaxY),0), Quaternion.Euler(0, 0, 0));
					go.rigidbody.useGravity = false;
					go.rigidbody.velocity = -Vector3.right * grasshopperSpeed;
				}
			}
		}
	}

	public static int getGrasshopperCount(){
		return grasshopper;
	}	
	
	private void startGrasshopper()
	{
		isGrasshopper = true;
	}
	
	private IEnumerator tinyGrasshopperWave(){
		if(Clock.cataclysm && !Clock.Instance.isDayEnding){
			if(random == 0){
				GameObject go = (GameObject) Instantiate(Resources.Load("Prefabs/Disasters/Grasshopper/GrasshopperBug"),
					new Vector3(DisasterManager.getMinX()-deltaPosX, 0, 0), Quaternion.Euler(0, 180, 0));
				go.rigidbody.useGravity = false;
				go.rigidbody.velocity = Vector3.right * grasshopperSpeed;
			}
			else if (random == 1){
				GameObject go = (GameObject) Instantiate(Resources.Load("Prefabs/Disasters/Grasshopper/GrasshopperBug"),
					new Vector3(DisasterManager.getMaxX()+deltaPosX, 0, 0), Quaternion.Euler(0, 0, 0));
				go.rigidbody.useGravity = false;
				go.rigidbody.velocity = -Vector3.right * grasshopperSpeed;
			}
			yield return new WaitForSeconds(5);
			StartCoroutine(tinyGrasshopperWave());
		}
	}
	
}

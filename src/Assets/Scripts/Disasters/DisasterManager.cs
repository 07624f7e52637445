/*
 * Picks the disaster each day brings, spawns it when the Clock's cataclysm starts and tears it
 * down afterwards. It also shares the play-area bounds, intensity and current disaster type as
 * statics. Start sets the bounds, reads the level's disaster list and wrong-weather chance, and
 * chooses the first disaster. Update starts startDisaster once per chosen disaster and fades its
 * audio in the last 2 seconds. When the cataclysm ends after day 1, it destroys the disaster,
 * unloads assets and chooses the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DisasterManager : MonoBehaviour {
	
	public static float minX, maxX, minY, maxY;
	
	private static DisasterManager instance;
	
	private static float intensity{
		// Grows by 0.05 a day, so day 10 gives 0.5.
		get{return Clock.getDay()*0.05f;}
	}
	
	private List<string> disasterList;
	
	private int wrongWeatherChance;
	
	public static DisasterManager Instance
	{
	    get { return instance; }
	}
	
	private static string type;
	private bool isChosen, isStarted;
	private GameObject chosenDisaster;
	private GameObject currentDisaster;
	
	private bool isFade;
	private int lastDisaster;

	void Awake(){
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		currentDisaster = null;
		isChosen = false; isStarted = false; isFade = false;
		minX = -37; maxX = 37;
		minY = 25; maxY = 65;

		// Smaller screens and Android shrink the area to 70%, so a maxX of 37 becomes 25.9.
		if(Screen.width == 480 || Screen.width == 960 || Application.platform == RuntimePlatform.Android)
		{
			minY *= 0.7f;
			maxY *= 0.7f;
			minX *= 0.7f;
			maxX *= 0.7f;
		}
		
		disasterList = LevelManager.Instance.disasters;
		wrongWeatherChance = LevelManager.Instance.wrongWeatherChance;
		
		chooseDisaster();
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Clock.cataclysm)
		{
			if (isChosen && !isStarted){
				StartCoroutine(startDisaster());
				isFade = false;
			}
			
			if (!isFade && Clock.getFullDayTime()-Clock.getTime() <= 2 && currentDisaster.GetComponent<AudioSource>() != null)
			{
				isFade = true;
				iTween.AudioTo(currentDisaster, iTween.Hash("volume", 0, "time", 2f));
			}
		}
		else if (currentDisaster != null && Clock.getDay() > 1)
		{
			Destroy(currentDisaster.gameObject);
			StartCoroutine(unload());
			
			currentDisaster = null;
			chosenDisaster = null;
			isChosen = false; isStarted = false;
			
			if(!isChosen)
				chooseDisaster();
		}
	}
	
	public static float getIntensity()
	{
		return intensity;
	}
	
	public static float getMinX()
	{
		return minX;
	}
	
	public static float getMaxX()
	{
		return maxX;
	}
	
	public static float getMinY()
	{
		return minY;
	}
	
	public static float getMaxY()
	{
		return maxY;
	}
	
	private GameObject randomDisaster()
	{
		int v;
		if(Clock.getDay() > 1)
		{
			v = Random.Range(0, disasterList.Count);
			// Stepping to the next index, wrapping to 0, keeps a disaster from coming twice in a
			// row when the list has more than one entry. With 3 entries, a last value of 2 and a
			// roll of 2, v becomes 0.
			if (v == lastDisaster){
				v+=1;
				if(v == disasterList.Count)
					v = 0;	
				}
			lastDisaster = v;
		}
		else
		{
			v = 0;
			lastDisaster = 0;
		}
		
		setDisasterType(disasterList[v]);
		// For a type string T, the prefab path is Prefabs/Disasters/T/T.
		return (GameObject) Resources.Load("Prefabs/Disasters/"+disasterList[v]+"/"+disasterList[v]);
	}
	
	private void chooseDisaster()
	{
		isChosen = true;
		chosenDisaster = randomDisaster();
	}
	
	#region timer stuff
	private IEnumerator startDisaster()
	{
		isStarted = true;
		// The int overload returns 0 to 99, so a wrongWeatherChance of 20 gives an empty object on
		// 20 of every 100 rolls.
		float random = Random.Range(0, 100);
		yield return new WaitForSeconds(2f);
		if(random < wrongWeatherChance){
			currentDisaster =  new GameObject("emptyForecast");
			
		}else{
			currentDisaster = (GameObject) Instantiate(chosenDisaster, new Vector3(0, 0 ,0), new Quaternion(0,0,0,0));
		}
		
	}
	#endregion

	//Chose the type of the disaster
	private void setDisasterType(string disasterType)
	{
		type = disasterType;
	}
	
	public static string getDisasterType()
	{
		return type;
	}
	
	private IEnumerator unload()
	{
		yield return new WaitForSeconds(2);
		Resources.UnloadUnusedAssets();
	}
	
	public void valueTo(float fromValue, float toValue, float timer, iTween.EaseType easeType)
	{
		// iTween calls valueTo plus the disaster type on every update, so the type Rain reaches
		// valueToRain and then DisasterRain.setMaxDrops.
		iTween.ValueTo(gameObject, iTween.Hash("from", fromValue, "to", toValue, "time", timer, "onupdatetarget", gameObject, "onupdate", "valueTo" + getDisasterType(), "easeType", easeType));
	}
	
	void valueToRain(float value)
	{
		DisasterRain.setMaxDrops(value);
	}
	void valueToSnow(float value)
	{
		DisasterSnow.setMaxDrops(value);
	}
	
	void valueToWind(float value)	
	{
		DisasterWind.setWindForce(value);
	}

}

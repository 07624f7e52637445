/*
 * Holds the player's money, stars and objectives, and watches the object named TV: when it
 * disappears, the game is over. Progress is kept in PlayerPrefs, including the star total, the
 * objectives group per level, which of its three objectives are done, and the best survived day
 * per level and overall. Objectives come in groups of three from LevelManager. ObjectiveCompleted
 * records stars and progress, and when a group is finished, StartObjectives loads the next one.
 * NewStarHUD shows a banner that drops in and out even while the game is paused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
    private static GameManager instance;

    private string identifier;
    [HideInInspector]
    public bool demoVersion;
    
    // Money
    public int money;
    private GameObject moneyGUI;

    // Stars
    [HideInInspector]
    public int stars = 0;
    public GameObject foundHiddenStarPrefab;
    public GameObject newStarPrefab;
    
    // Objectives
    [HideInInspector]
    public int objectivesGroup;
    [HideInInspector]
    public List<Objective> currObjectives = new List<Objective>();
    
    // Player stuff
    [HideInInspector]
    public GameObject tv;
    public GameObject gameOverGUI;
    public GameObject deadTV;

    [HideInInspector]
    private Vector3 lastTVPosition;
    
    [HideInInspector]
    public bool gameOver = false;    
    [HideInInspector] 
	public bool isObjectiveDone = false;
    
	public static GameManager Instance {
        get {
            return instance;
        }
    }
    
    void Awake () {
		instance = this;
    }
    
	void Start () {
        identifier = PlayerPrefs.GetString("identifier");
        StartObjectives();

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On iPhone the game stays a demo until a FullVersion key is stored; the web player is
			// always a demo.
			demoVersion = !PlayerPrefs.HasKey("FullVersion");
		} else if (Application.isWebPlayer) 
		{
			demoVersion = true;
		} else {
			demoVersion = false;
		}

        tv = GameObject.Find("TV");
	}
    
    void Update () {
        if (tv != null) {
            // The position is cached every frame because it cannot be read after the TV is
            // destroyed.
            lastTVPosition = tv.transform.position;
        } else if (!gameOver) {
            gameOver = true;
            if (Application.loadedLevelName.Equals("Level_nowhere")) {
                Achievement.Instance.increaseAchievement15Nowhere();
            }
            else if (Application.loadedLevelName.Equals("Level_icelake")) {
                Achievement.Instance.increaseAchievement15Icelake();
            }
            else if (Application.loadedLevelName.Equals("Level_areulost")){
                Achievement.Instance.increaseAchievement15AreYouLost();
            }
            else if (Application.loadedLevelName.Equals("Level_jurassicage")){
                Achievement.Instance.increaseAchievement15Jurassic();
            }

            // Slows the game to a stop over five real seconds; TweenTimeScale also fades the
            // music's pitch and volume with it.
            iTween.ValueTo(gameObject, iTween.Hash("from",1f, "to",0f, "time",5f, "ignoretimescale",true, "onupdate","TweenTimeScale", "easetype",iTween.EaseType.linear));

            GameObject gameOverGO = (GameObject) Instantiate(gameOverGUI);
            gameOverGO.transform.parent = Camera.main.transform;
            gameOverGO.transform.localPosition = Vector3.forward;

            Vector3 deadTVPosition = lastTVPosition;
            // Places the dead TV one unit in front of the camera's depth.
            deadTVPosition.z = Camera.main.transform.position.z + 1;
            Instantiate(deadTV, deadTVPosition, Quaternion.identity);

            KongregateConnection.UpdateScore("Survived", Clock.getDay());
            // Both records keep the best day, overall and for this level; GameOverGUI reads the
            // level record.
            int survived = Mathf.Max(PlayerPrefs.GetInt("Survived", 0),Clock.getDay());
            PlayerPrefs.SetInt("Survived",survived);
            survived = Mathf.Max(PlayerPrefs.GetInt("Survived_"+Application.loadedLevelName, 0),Clock.getDay());
            PlayerPrefs.SetInt("Survived_"+Application.loadedLevelName,survived);
        }
    }

    void TweenTimeScale (float value) {
        Time.timeScale = value;
        GameMusic.Instance.SetPitch(value);
        GameMusic.Instance.SetVolume(value);
    }

    public bool SpendMoney (int amount) {
        // Refuses a purchase that would go below zero and leaves money unchanged: with 50,
        // spending 60 returns false.
        if (money - amount >= 0) {
            money -= amount;
            Achievement.Instance.increaseAchievementMoneySpent(amount);
            return true;
        }
        return false;
    }
    
    public void GainMoney (int amount) {
        money += amount;
        Achievement.Instance.increaseAchievementMoneyEarned(amount);
    }
    
    public void StartObjectives () {
        // Objects from the previous group are destroyed before the list is refilled.
        foreach (Objective obj in currObjectives)
            Destroy(obj.gameObject);
        currObjectives.Clear();
        
        stars = PlayerPrefs.GetInt("stars",0);
        objectivesGroup = PlayerPrefs.GetInt("objectivesGroup_"+Application.loadedLevelName,0);
        
        // Group g uses objectives 3g to 3g+2, so it loads only when all three exist. With 15
        // objectives, groups 0 to 4 load and group 5 loads nothing.
        if (objectivesGroup*3 <= LevelManager.Instance.objectives.Count-3) {
			// A demo gets no new objectives beyond six stars.
			if (!demoVersion || stars<=6) {
		            for (int i=0;i<3;i++) {
	            	    Objective obj = ((GameObject) Instantiate(LevelManager.Instance.objectives[objectivesGroup*3+i].gameObject)).GetComponent<Objective>();
						// Done state is kept per slot 0 to 2, not per objective index.
						bool done = PlayerPrefs.HasKey("objective_"+Application.loadedLevelName+"_"+i);
	                	obj._done = done;
	                	currObjectives.Add(obj);
	            	}
				}
        }
    }

    public void FoundHiddenStar (string starName, Vector3 position) {
        if (PlayerPrefs.HasKey(starName)) {
            Debug.LogError("Star already found: " + starName);
            return;
        }
        PlayerPrefs.SetInt(starName, 1);
        Instantiate(foundHiddenStarPrefab, position, Quaternion.identity);
        stars++;
        PlayerPrefs.SetInt("stars", stars);
        KongregateConnection.UpdateScore("Stars", stars);
    }

    public void ObjectiveCompleted () {
        // In the demo, stars stop at six.
        if (demoVersion && stars >= 6)
            return;

        stars++;

        bool allDone = true;
        // With an empty list allDone stays true, so the group still advances.
        foreach (Objective obj in currObjectives)
            if (!obj.done)
                allDone = false;

        int doneCount = 0;
        if (!allDone) {
            for (int i=0;i<3;i++) {
                if (currObjectives[i] && currObjectives[i].done) {
                    PlayerPrefs.SetInt("objective_"+Application.loadedLevelName+"_"+i,1);
                    doneCount++;
                }
            }
        } else {
            for (int i=0;i<3;i++)
                PlayerPrefs.DeleteKey("objective_"+Application.loadedLevelName+"_"+i);
            objectivesGroup++;
        }

		PlayerPrefs.SetInt("stars",stars);
		PlayerPrefs.SetInt("objectivesGroup_"+Application.loadedLevelName,objectivesGroup);
		// Counts objectives done in this level. Group 2 with two slots done gives 8. A finished
		// group adds three with doneCount 0, so group 2 becomes 9.
		PlayerPrefs.SetInt("objectivesDone_"+Application.loadedLevelName,objectivesGroup*3+doneCount);
		KongregateConnection.UpdateScore("Stars", stars);
		// Marks a checkpoint every fifth star.
		if (stars%5 == 0)
			TestFlightSDK.PassCheckpoint("Stars:"+stars);
		// The game is complete at 60 stars with at least five groups finished in each of the four
		// levels. The scene to show is stored under LoadLevel before the Loading scene is loaded.
		if(stars >= 60 && PlayerPrefs.GetInt("objectivesGroup_Level_nowhere")>=5 && PlayerPrefs.GetInt("objectivesGroup_Level_jurassicage")>=5 
		&& PlayerPrefs.GetInt("objectivesGroup_Level_icelake")>=5 && PlayerPrefs.GetInt("objectivesGroup_Level_areulost")>=5){ 
			TestFlightSDK.PassCheckpoint("GameCompleted");
            PlayerPrefs.SetString("LoadLevel","EndCredits");
			Application.LoadLevel("Loading");
		}

        // The next group loads only after the progress above is saved.
        if (allDone) {
            TotalStarsHUD.newObjectives = true;
            StartObjectives();
        }
    }
    
    public void NewStarHUD(string text) {
		GameObject newStarGO = Instantiate(newStarPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		newStarGO.transform.parent = Camera.main.transform;
		newStarGO.transform.position = Vector3.zero;
		newStarGO.GetComponentInChildren<SpriteText>().Text = text;
        StartCoroutine(AnimateNewStarHUD(newStarGO));
    }

    IEnumerator AnimateNewStarHUD(GameObject obj) {
        float extraMovement = 0;
        // isObjectiveDone marks a banner already on screen; a second banner stops five units lower
        // so the two do not overlap.
        if (isObjectiveDone) {
            extraMovement = 5;
        }
        isObjectiveDone = true;
        
        Vector3 initialPosition = new Vector3(0,25,-30);
        Vector3 endPosition = new Vector3(0,19-extraMovement,-30);
        Vector3 localScale = obj.transform.localScale;
        
        // Small screens and Android use a lower track and 70% scale: the end height becomes 7.8,
        // or 4.3 for a second banner.
        if (Screen.width == 480 || Screen.width == 960 || Application.platform == RuntimePlatform.Android) {
            initialPosition = new Vector3(0,12,-30);
            endPosition = new Vector3(0,7.8f-extraMovement*.7f,-30);
            localScale *= .7f;
        }
        
        obj.transform.localPosition = initialPosition;
        obj.transform.localScale = localScale;

        iTween.MoveTo(obj,iTween.Hash("position",endPosition,"time",1,  "Easetype",iTween.EaseType.easeOutElastic, "ignoretimescale",true));

		// Waits three seconds of real time, so the banner still leaves while the store has paused
		// the game.
		float pauseEndTime = Time.realtimeSinceStartup + 3;
		while (Time.realtimeSinceStartup < pauseEndTime)
			yield return 0;

		iTween.MoveTo(obj,iTween.Hash("position",initialPosition,"time",1,  "Easetype",iTween.EaseType.easeOutElastic,"ignoretimescale",true));

        isObjectiveDone = false;
        
        Destroy(obj, 2);
    }
}

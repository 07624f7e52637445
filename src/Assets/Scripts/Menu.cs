/*
 * Drives the level-select menu: it pages through level objects, shows each one's lock state or
 * saved progress, and starts the chosen level by storing its name and loading a loading scene.
 * Unlocking compares stars stored in PlayerPrefs with starsToUnlock, so levels, levelNames and
 * starsToUnlock are indexed in parallel. The sound toggles flip the shared AudioManager flags and
 * swap on/off button objects, and paging reports to the Achievement singleton.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Menu : MonoBehaviour 
{
	public List<GameObject> levels;
	public List<string> levelNames;
	public List<int> starsToUnlock;
	private int levelIndex;
	
	public GameObject logo;
	
	public GameObject musicButtonOn;
	public GameObject musicButtonOff;
	public GameObject effectsButtonOn;
	public GameObject effectsButtonOff;
	
	public GameObject playButton;
	public GameObject fullGame;
	public GameObject lockedText;
	public SpriteText starsLabel;
	public GameObject starsByLevel;
	public GameObject survived;
	
	public GameObject tilt;
	
	private int stars;
	
	public GameObject totalStars;
	private string identifier; 
	
	// Use this for initialization
	void Start () 
	{
		Destroy(transform.FindChild("GameCenter").gameObject);
		identifier = PlayerPrefs.GetString("identifier");

		// The purchase prompt is hidden when a full-version key is stored or the build is not on
		// iPhone, and the play button moves into its place.
		if(PlayerPrefs.HasKey("FullVersion") || Application.platform != RuntimePlatform.IPhonePlayer)
		{
			fullGame.SetActiveRecursively(false);
			playButton.transform.localPosition = new Vector3 (0, -410f/100f, 0);
		}

		musicButtonOn.SetActiveRecursively(AudioManager.Instance.PlayMusic);
		musicButtonOff.SetActiveRecursively(!AudioManager.Instance.PlayMusic);
		effectsButtonOn.SetActiveRecursively(AudioManager.Instance.PlaySfx);
		effectsButtonOff.SetActiveRecursively(!AudioManager.Instance.PlaySfx);
		lockedText.SetActiveRecursively(false);
		UpdateStatusOfLevel();
		
		audio.volume = AudioManager.Instance.PlayMusic ? 1 : 0;
		
		stars = PlayerPrefs.GetInt("stars", 0);
		StartCoroutine(AnimateLogo());
		StartCoroutine(UnlockStars());
		// Restores the last chosen entry so the menu reopens where the player left it; ShowLevel
		// then sets the display for that entry.
		levelIndex = PlayerPrefs.GetInt("LastLevelPlayedIndex",0);
		ShowLevel();
	}
	
	IEnumerator AnimateLogo()
	{
		// Punches the logo for 2 seconds, then after the same delay starts an endless ping-pong
		// scale by 1.05 so it keeps pulsing.
		iTween.PunchScale(logo, new Vector3(400f,400f,1f), 2f);
		Hashtable htable = new Hashtable();
		htable.Add("amount",new Vector3(1.05f,1.05f,1));
		htable.Add("time",3f);
		htable.Add("looptype",iTween.LoopType.pingPong);
		htable.Add("easetype",iTween.EaseType.easeInOutSine);
		yield return new WaitForSeconds(2f);
		iTween.ScaleBy(logo, htable);
		yield break;
	}
	
	void Play()
	{
		if(starsToUnlock[levelIndex] > stars)
			return;
		Instantiate(tilt, new Vector3(0,0,-16f), Quaternion.identity);
		// Saved before the Random branch swaps levelIndex, so the menu later returns to the Random
		// entry, not the level it picked.
		PlayerPrefs.SetInt("LastLevelPlayedIndex",levelIndex);
		if(levelNames[levelIndex] == "Random")
		{
			Achievement.Instance.increaseRandom();
			Achievement.Instance.achievementPlayRandom();
			// Integer Random.Range excludes its upper bound, so the last entry is never picked;
			// the loop then steps forward through indices 0 to Count-2, wrapping, until an
			// unlocked one is found. With 5 names, from index 3 it moves to Repeat(4, 4) = 0.
			levelIndex = Random.Range(0,levelNames.Count-1);
			while(starsToUnlock[levelIndex] > stars)
				levelIndex = Mathf.RoundToInt(Mathf.Repeat(levelIndex + 1,levelNames.Count-1));
		}
		TestFlightSDK.PassCheckpoint(levelNames[levelIndex]);
		PlayerPrefs.SetString("LoadLevel",levelNames[levelIndex]);
		Application.LoadLevelAsync("Loading");
	}
	
	void FullGame()
	{
		Application.OpenURL("http://www.studio.example/");
	}
	
	void ToggleMusic()
	{
		AudioManager.Instance.PlayMusic = !AudioManager.Instance.PlayMusic;
		musicButtonOn.SetActiveRecursively(!musicButtonOn.active);
		musicButtonOff.SetActiveRecursively(!musicButtonOff.active);
		audio.volume = AudioManager.Instance.PlayMusic ? 1 : 0;
	}
	
	void ToggleEffects()
	{
		AudioManager.Instance.PlaySfx = !AudioManager.Instance.PlaySfx;
		effectsButtonOn.SetActiveRecursively(!effectsButtonOn.active);
		effectsButtonOff.SetActiveRecursively(!effectsButtonOff.active);
	}
	
	void NextLevel()
	{
		Achievement.Instance.increaseAchievementChangeChannel();
		levels[levelIndex].SetActiveRecursively(false);
		levelIndex= (int)Mathf.Repeat(levelIndex + 1,levels.Count);
		ShowLevel();
		Destroy(Instantiate(tilt),0.35f);
	}
	
	void PreviousLevel()
	{
		Achievement.Instance.increaseAchievementChangeChannel();
		levels[levelIndex].SetActiveRecursively(false);
		// Mathf.Repeat wraps the index both ways: with 4 levels, going back from 0 gives
		// Repeat(-1, 4) = 3.
		levelIndex= (int)Mathf.Repeat(levelIndex - 1,levels.Count);
		ShowLevel();
		Destroy(Instantiate(tilt),0.35f);
	}
	
	void ShowLevel()
	{
		levels[levelIndex].SetActiveRecursively(true);
		if(starsToUnlock[levelIndex] > stars)
		{
			starsByLevel.SetActiveRecursively(false);
			survived.SetActiveRecursively(false);
			playButton.SetActiveRecursively(false);
			lockedText.SetActiveRecursively(true);
			starsLabel.Text = starsToUnlock[levelIndex].ToString();
			levels[levelIndex].transform.FindChild("LevelName").gameObject.SetActiveRecursively(false);
		}
		else
		{
			lockedText.SetActiveRecursively(false);
			playButton.SetActiveRecursively(true);
			if(levelNames[levelIndex] != "Random")
				UpdateStatusOfLevel();
			else
			{
				starsByLevel.SetActiveRecursively(false);
				survived.SetActiveRecursively(false);
			}
		}
	}
	
	void UpdateStatusOfLevel()
	{
		starsByLevel.SetActiveRecursively(true);
		// Progress is read per level name from PlayerPrefs, defaulting to 0 for levels never
		// played.
		starsByLevel.GetComponentInChildren<SpriteText>().Text = PlayerPrefs.GetInt("objectivesDone_" + levelNames[levelIndex],0) + "%15";
		survived.SetActiveRecursively(true);
		survived.GetComponentInChildren<SpriteText>().Text = PlayerPrefs.GetInt("Survived_" + levelNames[levelIndex],0).ToString();
	}
	
	void LogoClick()
	{
		iTween.Stop(logo);
		// Stops the pulsing loop and resets the logo to a fixed scale so the new punch starts from
		// a known size.
		logo.transform.localScale = new Vector3(591f,334f,1f);
		AudioManager.Instance.PlayAudioClip("savemytelly",Random.Range(.5f,1.5f));
		iTween.PunchScale(logo, Vector3.one*30f, 2f);
	}

	void GameCenter()
	{
		GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope.Today, "savemytelly.leaderboard." + identifier + ".stars");
	}
	void FaceBook()
	{
		Application.OpenURL("http://www.facebook.com/examplestudio");
	}

	void Twitter()
	{
		Application.OpenURL("http://www.twitter.com/examplestudio");
	}

	void Website()
	{
		Application.OpenURL("http://www.studio.example/");
	}
	
	IEnumerator UnlockStars()
	{
		string password = "givemestars";
		
		int i = 0;
		// Advances only when the next expected key of the fixed sequence is released; other keys
		// are ignored without resetting progress. After the full sequence it adds 30 stars once,
		// saves them and refreshes the total display.
		while(true && i < password.Length)
		{
			if(Input.GetKeyUp(password[i].ToString()))
			{
				Debug.Log(password[i].ToString());
				i++;
				if(password.Length == i)
				{
					stars += 30;
					PlayerPrefs.SetInt("stars", stars);
					totalStars.SendMessage("UpdateStars");
					AudioManager.Instance.PlayAudioClip("bonus");
					break;
				}
			}
			yield return 1;
		}
		yield break;
	}
}

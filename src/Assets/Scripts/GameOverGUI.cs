/*
 * Builds the game-over screen: every child starts hidden, and after three real seconds the screen
 * appears with a punch, music and drifting clouds. Menu and Replay leave through a tilt effect,
 * then load the menu or reload the level.
 */
using UnityEngine;

public class GameOverGUI : MonoBehaviour {
    public GameObject menuButtonOff;
    public GameObject replayButtonOff;
    public GameObject cloud1;
    public GameObject cloud2;
	public GameObject tilt;

    private float timer;
    public SpriteText stoneText;

    void Start () {
        timer = Time.realtimeSinceStartup;
        foreach (Transform c in GetComponentsInChildren<Transform>()) {
            // The root stays active so Update keeps running.
            if (c!=transform) c.gameObject.SetActiveRecursively(false);
        }
        
        gameObject.transform.localScale = new Vector3(1,1,1);

        // Reads this level's best survived day, which GameManager writes in the same call that
        // creates this screen. A value of 1 or less reads Day, and more reads Days.
        int stone = PlayerPrefs.GetInt("Survived_"+Application.loadedLevelName);
        stoneText.Text = stone>1?stone+"\nDays":stone+"\nDay";
    }

    void Update () {
		audio.volume = AudioManager.Instance.PlayMusic?1:0;
        // Real time is used because the time scale is falling to zero; setting timer to -1 makes
        // this run once.
        if (timer != -1 && Time.realtimeSinceStartup-timer > 3) {
            gameObject.SetActiveRecursively(true);
            if (AudioManager.Instance.PlayMusic) audio.Play();
            iTween.PunchScale(gameObject, iTween.Hash("amount",new Vector3(1.1f,1.1f,0), "time",.6f, "ignoretimescale",true));
            iTween.MoveAdd(cloud1, iTween.Hash("amount",Vector3.right*4,"time",60, "ignoretimescale",true));
            iTween.MoveAdd(cloud2, iTween.Hash("amount",Vector3.left*4,"time",60, "ignoretimescale",true));
            timer = -1;
        }
    }
    
    void Menu() {
        Instantiate(tilt, Camera.main.transform.position + Vector3.forward*.2f, Quaternion.identity);
        PlayerPrefs.SetString("LoadLevel","Menu");
		Application.LoadLevelAsync("Loading");
    }

    void Replay() {
        Instantiate(tilt, Camera.main.transform.position + Vector3.forward*.2f, Quaternion.identity);
		Application.LoadLevelAsync(Application.loadedLevel);
    }

    void OnDestroy() {
        // Undoes the time scale that GameManager drove to zero.
        Time.timeScale = 1;
    }
}

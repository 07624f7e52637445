/*
 * Pause overlay and its buttons. Pause toggles the screen, freezes or unfreezes the game through
 * GUIManager, and sets the music and sound toggles to match AudioManager. Menu and Replay show
 * their pressed state, spawn a tilt object just in front of the camera, reset the meteor size and
 * the day counter, then load a scene. Menu goes through the Loading scene by storing its target in
 * PlayerPrefs. Effects and Music flip AudioManager flags, and each on/off button pair is kept
 * opposite.
 */
using UnityEngine;

public class PauseGUI : MonoBehaviour {

    public GameObject menuButtonOn, menuButtonOff;
    public GameObject replayButtonOn, replayButtonOff;
    public GameObject pauseButtonOn, pauseButtonOff;
    public GameObject tilt;
    public GameObject screen;
    public GameObject musicButtonOn, musicButtonOff;
    public GameObject sfxButtonOn, sfxButtonOff;
    public GameObject whiteBg;
    public GameObject objectivesGUI;

	// Use this for initialization
	void Start () {
        screen.SetActiveRecursively(false);
        pauseButtonOn.SetActiveRecursively(false);
        pauseButtonOff.SetActiveRecursively(true);
	}
	
	// Update is called once per frame
	void Update () {
        // On day 1 the pause button is left alone. From then on it is hidden while the store GUI
        // exists and brought back once the store closes, unless the pause screen is showing
        // pauseButtonOn instead.
        if (Clock.getDay() != 1)
        {
            if (GUIManager.Instance.storeGUITransform != null && pauseButtonOff.active)
            {
                pauseButtonOff.SetActiveRecursively(false);
            }
            else if (GUIManager.Instance.storeGUITransform == null && !pauseButtonOff.active && !pauseButtonOn.active)
            {
                pauseButtonOff.SetActiveRecursively(true);
            }
        }
    }

    public void Pause()
    {
        //wont pause if game is over
        if (GameManager.Instance.gameOver)
            return;

        if (!screen.active)
        {
            GUIManager.FreezeGame(true);
            screen.SetActiveRecursively(true);
            menuButtonOn.SetActiveRecursively(false);
            menuButtonOff.SetActiveRecursively(true);
            replayButtonOn.SetActiveRecursively(false);
            replayButtonOff.SetActiveRecursively(true);
            pauseButtonOn.SetActiveRecursively(true);
            pauseButtonOff.SetActiveRecursively(false);
            sfxButtonOff.SetActiveRecursively(!AudioManager.Instance.PlaySfx);
            sfxButtonOn.SetActiveRecursively(AudioManager.Instance.PlaySfx);
            musicButtonOff.SetActiveRecursively(!AudioManager.Instance.PlayMusic);
            musicButtonOn.SetActiveRecursively(AudioManager.Instance.PlayMusic);
            TotalStarsHUD.newObjectives = false;
        }
        else
        {
            screen.SetActiveRecursively(false);
            GUIManager.FreezeGame(false);
            pauseButtonOn.SetActiveRecursively(false);
            pauseButtonOff.SetActiveRecursively(true);
        }
    }

    void Menu()
    {
        menuButtonOn.SetActiveRecursively(true);
        menuButtonOff.SetActiveRecursively(false);
        Instantiate(tilt, Camera.main.transform.position + Vector3.forward * 0.1f, Quaternion.identity);

        // Runs before the scene change, so the next scene does not start with the current meteor
        // size and day.
        reset();

        // The Loading scene reads this key to choose which scene to load and deletes it
        // afterwards.
        PlayerPrefs.SetString("LoadLevel", "Menu");
        Application.LoadLevelAsync("Loading");
    }

    void Replay()
    {
        replayButtonOn.SetActiveRecursively(true);
        replayButtonOff.SetActiveRecursively(false);
        Instantiate(tilt, Camera.main.transform.position + Vector3.forward * 0.1f, Quaternion.identity);

        reset();

        // Reloads the current scene by index directly, without going through the Loading scene.
        Application.LoadLevelAsync(Application.loadedLevel);
    }

    void FullGame()
    {
        Application.OpenURL("http://www.studio.example");
    }

    void Effects()
    {
        AudioManager.Instance.PlaySfx = !AudioManager.Instance.PlaySfx;
        sfxButtonOff.SetActiveRecursively(!AudioManager.Instance.PlaySfx);
        sfxButtonOn.SetActiveRecursively(AudioManager.Instance.PlaySfx);
    }

    void Music()
    {
        AudioManager.Instance.PlayMusic = !AudioManager.Instance.PlayMusic;
        musicButtonOff.SetActiveRecursively(!AudioManager.Instance.PlayMusic);
        musicButtonOn.SetActiveRecursively(AudioManager.Instance.PlayMusic);
    }

    void reset()
    {
        DisasterMeteor.resetMeteorSize();
        Clock.resetDay();
    }

    void OnApplicationPause(bool pause)
    {
        // When the application pauses during play, the pause screen opens. The screen.active check
        // stops an already paused game from being toggled back to running.
        if (pause && !screen.active)
        {
            Pause();
        }
    }
}

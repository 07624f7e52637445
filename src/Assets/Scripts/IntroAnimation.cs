/*
 * Leaves the intro for the menu on the first touch or key press, going through the Loading scene
 * with the target stored under LoadLevel.
 */
using UnityEngine;

public class IntroAnimation : MonoBehaviour {

    private bool menuIsLoading;

    void Start () {
	}
	
	void Update () {
        if ((Input.touchCount > 0 || Input.anyKeyDown) && !menuIsLoading) {
            LoadMenu();
            // Keeps later presses from starting another load.
            menuIsLoading = true;
        }
	}
    
    public void LoadMenu() {
        PlayerPrefs.SetString("LoadLevel","Menu");
		Application.LoadLevelAsync("Loading");
    }

    public void Play(string audioClipName) {
        AudioManager.Instance.PlayAudioClip(audioClipName);
    }
}

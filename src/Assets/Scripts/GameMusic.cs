/*
 * Switches between the normal music and a tension track. When Clock marks the day as ending,
 * tension fades in while the music fades out and stops. Once the day is no longer ending, the
 * music restarts and fades in. TargetVolume sets both sources, while SetVolume and SetPitch change
 * them without touching it.
 */
using System.Collections;
using UnityEngine;

public class GameMusic : MonoBehaviour {
    private static GameMusic instance;

    public AudioSource music;
    public AudioSource tensionMusic;

    public AudioClip tension1;
    public AudioClip tension2;

    private bool isNewDay = false;
    private int day = 0;
    
    public float _targetVolume;

    public static GameMusic Instance {
        get {
            return instance;
        }
    }

    void Awake () {
        instance = this;
    }

    public float TargetVolume {
        get { return _targetVolume; }
        set { 
            _targetVolume = value; 
            music.volume = value;
            tensionMusic.volume = value;
        }
    }

    void Start() {
        music.Stop();
        music.volume = TargetVolume;
        tensionMusic.volume = TargetVolume;
        tensionMusic.Stop();
    }
	
	void Update () {
		UpdateMusic();
	}

    public void SetVolume(float amount) {
        music.volume = amount;
        tensionMusic.volume = amount;
    }
    
    public void SetPitch(float amount) {
        music.pitch = amount;
        tensionMusic.pitch = amount;
    }

    void UpdateMusic() {
        // This stays true until tension starts on the current day, because day is only updated
        // there.
        isNewDay = !(this.day == Clock.getDay());

        if (isNewDay) {
            // Even days use tension2 and odd days use tension1.
            tensionMusic.clip = Clock.getDay()%2==0?tension2:tension1;
        }
        if (Clock.Instance.isDayEnding) {
            if (!tensionMusic.isPlaying && isNewDay) {
                day = Clock.getDay();
                tensionMusic.Play();
                iTween.AudioTo(tensionMusic.gameObject, iTween.Hash("volume",TargetVolume, "time",1.5f, "ignoretimescale",true));
                iTween.AudioTo(music.gameObject, iTween.Hash("volume",0, "time",3, "ignoretimescale",true));
                StartCoroutine(StopMusic(music, 3));
            }
        }
        else {
            if (!music.isPlaying) {
                music.Play();
                music.volume = 0;
                // Fades in from silence over two seconds.
                iTween.AudioTo(music.gameObject, TargetVolume, 1, 2);
            }
        }
    }

    /// <summary>
    /// Stops the source after time scaled seconds, once its fade-out is done.
    /// </summary>
    IEnumerator StopMusic(AudioSource src, float time) {
    	yield return new WaitForSeconds(time);
        src.Stop();
    }
}

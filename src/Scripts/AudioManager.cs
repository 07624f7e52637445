/*
 * Plays named sound effects, each on its own new AudioSource object, and keeps the music and
 * effects switches in PlayerPrefs. Start registers the singleton, builds the name-to-clip
 * dictionary, then restores both switches. Stored values are inverted, 0 for on and 1 for off, so
 * a key that was never written (GetInt gives 0) starts enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour {
	
	private static AudioManager instance;
	public List<AudioClip> listAudioClip = new List<AudioClip>();
	public Dictionary<string, AudioClip> audioList = new Dictionary<string, AudioClip>();
	private bool _playSFX;
	private bool _playMusic;
	
	/// <summary>
	/// Null until this component's Start has run.
	/// </summary>
	public static AudioManager Instance
	{
        get
        {
			return instance;
        }
	}
	
	public bool PlaySfx
	{
		get
		{
			return _playSFX;
		}
		set
		{
			_playSFX = value;
			PlayerPrefs.SetInt("sfx", value?0:1);
		}
	}
	
	public bool PlayMusic
	{
		get
		{
			return _playMusic;
		}
		set
		{
			_playMusic = value;
			PlayerPrefs.SetInt("music", value?0:1);
			if(GameMusic.Instance){
				GameMusic.Instance.TargetVolume = (value?1f:0f);
			}
		}
	}
 
	void Start () {
		instance = this;
		buildDictionary();
					
		PlayMusic = PlayerPrefs.GetInt("music")==0?true:false;
		PlaySfx = PlayerPrefs.GetInt("sfx")==0?true:false;
	}
	
	/// <summary>
	/// Clip names become the keys, so two clips with the same name make Add throw.
	/// </summary>
	private void buildDictionary(){
		audioList = new Dictionary<string, AudioClip>();
		
		foreach(AudioClip audioClip in listAudioClip){
			audioList.Add(audioClip.name, audioClip);
		}
	}
	
	public AudioSource PlayAudioClip(string name, float pitch)
	{
		return PlayAudioClip(name, false, pitch);
	}
	
	public AudioSource PlayAudioClip(string name)
	{
		return PlayAudioClip(name, false, 1f);
	}
	
	public AudioSource PlayAudioClip(string name, bool loop)
	{
		return PlayAudioClip(name, loop, 1f);
	}
	
	public AudioSource PlayAudioClip(string name, bool loop, float pitch)
	{
		if (PlaySfx) {
			GameObject gameObject = new GameObject("sfx"+name); //create the gameObject 
			gameObject.AddComponent<AudioSource>();
			
			gameObject.audio.clip = audioList[name];//define the clip
	        
			gameObject.audio.playOnAwake = false;    
			gameObject.audio.pitch = pitch;
			
			gameObject.audio.loop = loop;
			gameObject.audio.Play(); //start the sound
			
			if(!loop) {
				// A non-looping source is destroyed when playback ends, and its duration shrinks
				// with pitch: a 2 s clip at pitch 2 lasts 1 s. Looping sources stay until the
				// caller destroys them.
				Destroy(gameObject, audioList[name].length/pitch); //destroy object after clip duration         
			}
			return gameObject.audio;
		} else {
			return null;	
		}
	}
	
}

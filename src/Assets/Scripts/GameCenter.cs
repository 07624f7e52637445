/*
 * Persists across scene loads and, on Start, saves the inspector identifier into PlayerPrefs.
 */
using UnityEngine;

public class GameCenter : MonoBehaviour {
	public string identifier;
	
	void Awake () {
		DontDestroyOnLoad(this);
	}
	
	// Use this for initialization
	void Start () {
		PlayerPrefs.SetString ("identifier", identifier);
	
	}
}

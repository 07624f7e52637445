/*
 * Opens the store one second after each day starts, except on day 1. While the store exists, the
 * game is paused by setting the time scale to zero.
 */
using UnityEngine;
using System.Collections;

public class GUIManager : MonoBehaviour {
    private static GUIManager instance;	
    public static bool isPause;
	public GameObject storeGUIPrefab;	
    [HideInInspector]	
    public Transform storeGUITransform;		
    public static GUIManager Instance	
    {		
        get 
        {
			return instance;
		}
    }		
    void Awake () {
        isPause = false;
		instance = this;
	}	
    void Update () {	
		if(Clock.getDay() != 1 && Clock.justDay && storeGUITransform == null){	
			StartCoroutine(OpenInTime(1));						
		}
        // Pauses again whenever the store is open but the game is not paused.
        if(!isPause && storeGUITransform)
			FreezeGame(true);											
	}					
	public static void FreezeGame(bool b)
	{
		isPause = b;
		Time.timeScale = b ? 0 : 1;
		// Runs a full garbage collection on every pause and resume.
		System.GC.Collect();
	}
	IEnumerator OpenInTime (float time){						
		yield return new WaitForSeconds(time);				
		OpenStoreGUI();		
	}		
	void OpenStoreGUI(){	
		if(GameManager.Instance.gameOver){return;}				
		FreezeGame(true);

		storeGUITransform = ((GameObject) Instantiate(storeGUIPrefab)).transform;
		storeGUITransform.parent = Camera.main.transform;
		storeGUITransform.localPosition = new Vector3(0,0,10);
	}		
	
	/// <summary>
	/// Leaves the game unpaused when this object goes away.
	/// </summary>
	void OnDestroy () {
		FreezeGame(false);
	}
}

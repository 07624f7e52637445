/*
 * On iPhone or Android, scales this object by 1.5 unless the screen is exactly 1024 by 768.
 */
using UnityEngine;

public class iPhoneDoubleSize : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		if((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android))
		{
			if ((Screen.width != 1024) || (Screen.height != 768))
			{
				transform.localScale *= 1.5f;
			}
		}
	}
}

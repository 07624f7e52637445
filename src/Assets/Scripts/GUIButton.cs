using UnityEngine;

public class GUIButton : MonoBehaviour {
	public GameObject target;
	public string message;
	
	void OnMouseDown () {
		AudioManager.Instance.PlayAudioClip("button");
	}
	
	void OnMouseUp () {
		target.SendMessage(message);
	}
}

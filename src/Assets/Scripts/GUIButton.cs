using UnityEngine;

public class GUIButton : MonoBehaviour {
	public GameObject target;
	public string message;
	
	/// <summary>
	/// The sound plays on press, so it also plays when the release then lands off the button.
	/// </summary>
	void OnMouseDown () {
		AudioManager.Instance.PlayAudioClip("button");
	}
	
	// a release off the button (pointer or any touch) presses nothing
	void OnMouseUp () {
		bool over = Over(Input.mousePosition);
		foreach (Touch touch in Input.touches)
			over |= Over(touch.position);
		if (over)
			target.SendMessage(message);
	}
	
	bool Over (Vector3 pos) {
		RaycastHit hit;
		// True only when the nearest collider under the point is this button's own.
		return Physics.Raycast(Camera.main.ScreenPointToRay(pos), out hit) && hit.collider == collider;
	}
}

/*
 * Turns mobile touches into OnMouseDown and OnMouseUp messages for GUIButton objects hit by a ray
 * from the main camera. On other platforms mouse input is read, but buttons are not sent messages.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
	private GUIButton currButton;

	void Update () {
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) {
			if (Input.GetMouseButtonDown(0)) {
                Began(Input.mousePosition);
            } else if (Input.GetMouseButton(0)) {
                Moved(Input.mousePosition);
            } else if (Input.GetMouseButtonUp(0)) {
                Ended();
            }
		} else {
			// Each touch is handled in turn. Only the last pressed button is remembered, and any
			// touch that ends releases it. Stationary and cancelled touches are ignored.
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) {
					Began(touch.position);
				} else if (touch.phase == TouchPhase.Moved) {
					Moved(touch.position);
				} else if (touch.phase == TouchPhase.Ended) {
					Ended();
				}
			}
		}
   }
    
	void Began(Vector3 pos) {
        RaycastHit hit;
        hit = new RaycastHit();
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(pos.x, pos.y, 0));
        // Only colliders within 50 units are hit.
        if (Physics.Raycast(ray, out hit,50)){
            GUIButton b = hit.collider.gameObject.GetComponent<GUIButton>();
            if (b) {
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
                    b.SendMessage("OnMouseDown");
                    currButton = b;
                }
            }
        }
    }
    void Moved(Vector3 pos) {
    }
    void Ended() {
        if (currButton) {
            currButton.SendMessage("OnMouseUp");
            currButton = null;
        }
    }
}

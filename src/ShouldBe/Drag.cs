/*
 * Turns mouse and touch input into physics drags. A press raycasts for an Item and creates a
 * kinematic anchor body with a HingeJoint connected to the item. The anchor then follows the
 * pointer and is destroyed on release. Slots in hj are indexed by touch fingerId, or 0 for the
 * mouse, so several fingers can each hold an item. Held items can also be spun with keys or with
 * RotateGUI, and sustained spinning feeds the rotate achievement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Drag : MonoBehaviour {
	
	private static Drag instance;

	private GameObject gObject;
	public Vector2 lastPosition = new Vector2();
	
	public static bool movingObject = false;
	public float minPosY = 0.0f;
	public static bool canDrag = false;
	/// <summary>
	/// Fixed length 11; fingerId is used directly as the index.
	/// </summary>
	public HingeJoint[] hj = new HingeJoint[11];
	private bool isRotating;
	private bool isRotateTimer;
	private static float velocityVariation;
	
	private GUIButton currButton;
	
	public GameObject errorDragPrefab;
	
	public static Drag Instance
	{
        get
        {
			return instance;
        }
	}
	
	void Awake () {
		instance = this;
	}
	
    // Use this for initialization
    void Start () {
		isRotateTimer = false;
		movingObject = false;
		canDrag = true;	
		velocityVariation = 20f;
		currButton = null;
    }
	
	/// <summary>
	/// Sets every held body's z spin to -2 times direction, and turns the joint motor off so the
	/// motor does not oppose the spin.
	/// </summary>
	private void Rotate (float direction) {
		foreach (HingeJoint joint in hj) {
			if (joint && joint.connectedBody) {
				joint.connectedBody.rigidbody.angularVelocity = new Vector3(0f, 0f, -2f * direction);
				joint.useMotor = false;
				isRotating = true;
				if(!isRotateTimer)
					StartCoroutine(rotateTimer());
			}
		}
	}
	
	private void StopRotating () {
		foreach (HingeJoint joint in hj) {
			if (joint && joint.connectedBody) {
				joint.connectedBody.rigidbody.angularVelocity = new Vector3(0f, 0f, 0f);
				joint.useMotor = true;
				isRotating = false;
			}
		}
	}
	
	/// <summary>
	/// Each 0.9 s of unbroken rotation adds one step toward the rotate achievement until it is
	/// achieved. If rotation has stopped, the count is reset and a new timer may start.
	/// </summary>
	IEnumerator rotateTimer () {
		isRotateTimer = true;
		yield return new WaitForSeconds(0.9f);
		if (isRotating) {
			if(!Achievement.Instance.getAchievedRotate()) {
				Achievement.Instance.increaseAchievementRotate();
				StartCoroutine(rotateTimer());
			}
		}
		else {
			isRotateTimer = false;
			Achievement.Instance.unsetAchievementRotate();
		}
	}
	
    // Update is called once per frame
    void Update () {
		
		// If platform is not mobile it will use Input.GetMouseButton.
		if (Application.platform != RuntimePlatform.IPhonePlayer &&
                Application.platform != RuntimePlatform.Android) {
			// Horizontal wins over Vertical. Rotation stops only when one axis is released while
			// the other is not held.
			if (Input.GetButton("Horizontal")) {
				Rotate(Input.GetAxis("Horizontal"));
			} else if (Input.GetButton("Vertical")) {
				Rotate(Input.GetAxis("Vertical"));
			} else if ((Input.GetButtonUp("Horizontal") && !Input.GetButton("Vertical"))
				|| (Input.GetButtonUp("Vertical") && !Input.GetButton("Horizontal"))) {
			StopRotating();
			}
			if (Input.GetMouseButtonDown(0)) {
				began(Input.mousePosition, 0);
			} else if (Input.GetMouseButton(0)) {
				moved(Input.mousePosition, 0);
			} else if (Input.GetMouseButtonUp(0)) {
				ended(Input.mousePosition, 0);
			} 
		} 
		// On android and iphone it uses the rotate buttons and touch input.
		else {
			// The rotate buttons show only while slot 0 holds a body.
			RotateGUI.showGUI = hj[0] && hj[0].connectedBody;
			if(RotateGUI.isRotatingLeft) Rotate(-1);
			else if(RotateGUI.isRotatingRight) Rotate(1);
			else if(isRotating) StopRotating();
			
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) {
					began(touch.position, touch.fingerId);
				} else if (touch.phase == TouchPhase.Moved) {
					moved(touch.position, touch.fingerId);
				} else if (touch.phase == TouchPhase.Ended) {
					ended(touch.position, touch.fingerId);
				} 
			}
		}
    }

    private void began (Vector2 pos, int index) {
		// A leftover anchor in this slot is removed before the new press.
		if (hj[index]) {
			Destroy(hj[index].gameObject);
		}
		movingObject = false;
		RaycastHit hit;
		hit = new RaycastHit();
		Ray ray = Camera.mainCamera.ScreenPointToRay(new Vector3(pos.x, pos.y, 0));
		if (Physics.Raycast(ray, out hit, 50)) {
			Item item = hit.collider.gameObject.GetComponent<Item>();
			GUIButton button = hit.collider.gameObject.GetComponent<GUIButton>();
			if(button) {
				// On mobile, the button receives OnMouseDown by message and is remembered so that
				// ended can send the matching OnMouseUp.
				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
					hit.collider.gameObject.SendMessage("OnMouseDown");
					currButton = button;
				}
			} else if (item && !GameManager.Instance.gameOver && !GUIManager.isPause && !item.screw) {
				// While the day is ending, items cannot be grabbed. Instead the tap shows an error
				// marker for 0.3 s and plays the error sound, unless a skill is in use.
				if(Clock.Instance.isDayEnding) {
					if(!SkillGUI.isUsingSkill) {
						Vector3 posF = Camera.mainCamera.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 5));
						GameObject error = (GameObject) Instantiate(errorDragPrefab, posF + Vector3.back * 2, Quaternion.identity);
						Destroy(error, 0.3f);
						AudioManager.Instance.PlayAudioClip("error");
					}
				}
				else {
					movingObject = true;
					
					GameObject gameObjectHingeJoint = new GameObject("gameObjectHingeJoint");
					
					// The pointer is projected to the item's depth, using item z minus camera z as
					// the distance, so the anchor sits in the item's plane.
					Vector3 curCameraPos = Camera.mainCamera.ScreenToWorldPoint(new Vector3(pos.x, pos.y, hit.collider.transform.position.z - Camera.mainCamera.transform.position.z));
					gameObjectHingeJoint.transform.position = curCameraPos;
					gameObjectHingeJoint.AddComponent<Rigidbody>();
					hj[index] = gameObjectHingeJoint.AddComponent<HingeJoint>();
					hj[index].connectedBody = hit.rigidbody;
					// Code moves the kinematic anchor, and the z hinge axis lets the item swing
					// around the grab point within the screen plane, driven by its motor.
					gameObjectHingeJoint.rigidbody.isKinematic = true;
					gameObjectHingeJoint.rigidbody.freezeRotation = true;
					hj[index].axis = new Vector3(0.0f, 0.0f, 1.0f);
		
					hj[index].motor = hit.collider.gameObject.GetComponent<Item>().getMotor();
		
					hj[index].useMotor = true;
					item.isDragging = true;
					gameObjectHingeJoint.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
				}
			}
		}
		lastPosition = pos;
	}

    private void moved (Vector2 pos, int index) {
		// Game over or pause ends the drag at once.
		if (GameManager.Instance.gameOver || GUIManager.isPause) {
			ended(pos, index);
			return;
		}
		if (hj[index] && hj[index].connectedBody) {
			movingObject = true;
			// MovePosition on the anchor pulls the joint along. If the day starts ending during
			// the drag, the item is released.
			hj[index].rigidbody.MovePosition(Camera.mainCamera.ScreenToWorldPoint(new Vector3(pos.x, pos.y, hj[index].connectedBody.transform.position.z - Camera.mainCamera.transform.position.z)));
			if(Clock.Instance.isDayEnding)
				ended(pos, index);
		}
		lastPosition = pos;
    }

    private void ended (Vector2 pos, int index) {
		// A button pressed in began receives OnMouseUp and is then forgotten.
		if(currButton) {
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) 
				currButton.SendMessage("OnMouseUp");
			currButton = null;
		}
		if (hj[index] && hj[index].connectedBody) {
			Item item = hj[index].connectedBody.gameObject.GetComponent<Item>();
			if (item) {
				item.isDragging = false;
				// Released items drop interpolation and any leftover spin.
				item.rigidbody.interpolation = RigidbodyInterpolation.None;
				item.rigidbody.angularVelocity = Vector3.zero;
			 }
		}
		movingObject = false;
		if (hj[index]) {
			Destroy(hj[index].gameObject);
		}
		hj[index] = null;	
    }
	
	/// <summary>
	/// Returns the value set in Start, 20.
	/// </summary>
	public static float getMaxVelocity() {
		return velocityVariation;
	}
}

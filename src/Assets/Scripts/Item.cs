using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A damageable physics object. Life runs from 0 to 100 and sets the sprite state. It pays gold at
/// day end and tracks touching items and ground to decide isGrounded.
/// </summary>
public class Item : MonoBehaviour {
	
	/// <summary>
	/// PackedSprite that will change texture relative to the life
	/// </summary>
	private PackedSprite packedSprite;
	
	/// <summary>
	/// rigid body needed to break a joint
	/// </summary>
	public float breakForce;
	
	/// <summary>
	/// Threshold to begin verifying if a collision can be damagable.
	/// </summary>
	public float forceThreshold;
	public float collisionThreshold;
	
	/// <summary>
	/// Helps the disaster to specific insert the objects at screen
	/// unused at the moment
	/// </summary>
	public float deltaPosX;
	
	public float goldToGather;
	
	/// <summary>
	/// force of the Motor
	/// </summary>
	public float motorForce;
	
	/// <summary>
	/// the type of the itens (Glass, Metal, Plastic, Snow, Stone, Straw and Wood)
	/// </summary>
	public string type;
	
	/// <summary>
	/// the size of the objects (Big, medium and Small)
	/// </summary>
	public string size;
	
	/// <summary>
	/// if the object can be picked
	/// </summary>
	public bool isItem;
	
	/// <summary>
	/// if the object is at ground
	/// </summary>
	public bool isGrounded;
		
	/// <summary>
	/// life of the object (100%, 50%, 25% or dead)
	/// </summary>
	public int life;
	
	/// <summary>
	/// To use the motor instead of a physics force
	/// </summary>
	private JointMotor motor;
	
	/// <summary>
	/// true if the object is exploding and cant receive another damage
	/// </summary>
	private bool isExploding;
	
	/// <summary>
	/// true if the object is under the mouse control
	/// </summary>
	[HideInInspector]
	public bool isDragging;
	
	/// <summary>
	/// the fixed joint to fix the item to the truck
	/// </summary>
	public FixedJoint screw;
	
	/// <summary>
	/// Transform of the gamestatue
	/// </summary>
	private Transform transform;
	
	/// <summary>
	/// rigid body of the game object
	/// </summary>
	private Rigidbody rigidbody;
	
	/// <summary>
	/// the main camera
	/// </summary>
	private Camera mainCamera;
	
	/// <summary>
	/// the max angular speed of the rigidbody
	/// </summary>
	private float maxAngularSpeed;
	
	/// <summary>
	/// used to correct the itens collisions
	/// </summary>
	public List<GameObject> groundItemList = new List<GameObject>();
	
	
	/// <summary>
	/// returns the break force
	/// </summary>
	/// <returns>
	/// A <see cref="System.Single"/>
	/// </returns>
	public float getBreakForce() {
		return breakForce;
	}
	
	/// <summary>
	/// returns the motor with its force field updated
	/// </summary>
	/// <returns>
	/// A <see cref="JointMotor"/>
	/// </returns>
	public JointMotor getMotor() {
		// JointMotor is a struct, so the caller gets a copy carrying the current motorForce.
		motor.force = motorForce;
		return motor;
	}
	
	/// <summary>
	/// returns the type of the object
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/>
	/// </returns>
	public string getType() {
		return type;
	}
	
	/// <summary>
	/// returns the size of the objects
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/>
	/// </returns>
	public string getSize() {
		return size;
	}
	
	/// <summary>
	/// returns if the object is grounded
	/// </summary>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	public bool getIsGrounded() {
		return isGrounded;
	}
	
	void Start () {
		packedSprite = GetComponent<PackedSprite> ();
		transform = GetComponent<Transform> ();
		rigidbody = transform.rigidbody;
		mainCamera = Camera.mainCamera;
		
		maxAngularSpeed = 5;
		
		// created the motor
		motor = new JointMotor ();
		motor.force = 0.3f;
		
		isItem = true;
		
		// Always starts at full life, overriding any inspector value.
		life = 100;
		verifyLife ();
	}
	
	void Update () {
		fix();
		
		// will gather gold when day is over (greater than 1 because it's unnecessary gold from day 1 to 2)
		if (Clock.getDay () > 1 && Clock.justDay) {
			// Example: goldToGather 50 on day 5 with 3 stars gives 50 + 5 + 1.5 = 56.5.
			gatherGold(goldToGather + (goldToGather * 0.02f * Clock.getDay()) + (goldToGather * 0.01f * GameManager.Instance.stars));
		}
	}
	
	void FixedUpdate() {
		// Straw is never grounded and a screwed item always is. Otherwise the item is grounded by
		// touching ground or a grounded item, so grounding can take several steps to spread up a
		// stack.
		if(getType().Equals("Straw")) {
			setIsGrounded(false);
		}
		else if(screw != null) {
			setIsGrounded(true);
		}
		else if(groundItemList.Count > 0) {
			setIsGrounded(false);
			foreach (GameObject go in groundItemList) {	
				Item itemTemp = go.GetComponent<Item>();
				Ground groundTemp = go.GetComponent<Ground>();
				
				if(itemTemp && itemTemp.getIsGrounded()) {
					setIsGrounded(true);
					break;
				} else if(groundTemp) {
					setIsGrounded(true);
					break;
				}
			}
		}
		else {
			setIsGrounded(false);
		}
	}
	
	void OnDestroy() {
		// Unregisters from neighbours so their lists don't keep this object.
		foreach (GameObject go in groundItemList) {
			if (go && go.GetComponent<Item>() != null) {
				go.GetComponent<Item>().removeFromCollisionList(gameObject);
			}
		}
		
		if(screw) {
			Destroy(screw.gameObject); 	
		}
	}
	
	/// <summary>
	/// removes something from the list
	/// </summary>
	/// <param name="go">
	/// A <see cref="GameObject"/>
	/// </param>
	public void removeFromCollisionList(GameObject go) {
		// List.Remove drops only the first matching entry.
		groundItemList.Remove(go);
	}
	
	/// <summary>
	/// sets the object grounded to true or false
	/// </summary>
	/// <param name="ground">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public void setIsGrounded(bool ground) {
		isGrounded = ground;
	}
	
	/// <summary>
	/// to fix the trembling when the object is fixed
	/// </summary>
	private void fix() {
		float maxVelocity = Drag.getMaxVelocity();
		
		// Kinematic bodies are left untouched.
		if(!rigidbody.isKinematic) {
			// fix the trembling when the object is fixed to the truck
			rigidbody.velocity = Vector3.ClampMagnitude(rigidbody.velocity, maxVelocity);
		}
		
		Vector3 fixedAngularVelocity = rigidbody.angularVelocity;
		// Only z is clamped, to ±5, since that is the only rotation axis in this 2D setup.
		fixedAngularVelocity.z = Mathf.Clamp(fixedAngularVelocity.z, -maxAngularSpeed, maxAngularSpeed);
		
		if(!rigidbody.isKinematic) {
			// fix the trembling when the object is fixed to the truck
			rigidbody.angularVelocity = fixedAngularVelocity;
		}
		
		// destroy object when them fall out of the screen
		Vector3 pos = mainCamera.WorldToScreenPoint (transform.position);
		// Destroyed when more than 5% past either side or below the bottom, never for the top.
		// Example: at width 1000 the limits are x > 1050 or x < -50.
		if (pos.x > Screen.width * 1.05f || pos.x < -Screen.width * 0.05f || pos.y < 0) {	
			Destroy (this.gameObject);
		}
		
		// fixes the Z position (2D)
		transform.position = new Vector3 (transform.position.x, transform.position.y, 0);
	}
	
	/// <summary>
	/// verify the life of the object
	/// </summary>
	private void verifyLife() {
		// Thresholds: 0 explodes, 1 to 25 plays "25", 26 to 50 plays "50", and above that plays
		// "100". isExploding stops a second explosion during the 0.2 s destroy delay.
		if (life <= 0) {
			if (!isExploding) {
				Destroy (Instantiate (Resources.Load ("Prefabs/Etc/ExplosionDust"), new Vector3 (transform.position.x, transform.position.y, transform.position.z - 1), transform.rotation), 0.5f);
				Destroy (gameObject, 0.2f);
				isExploding = true;
			}
		} else if (life <= 25) {
			changeTexture(25);
		} else if (life <= 50) {
			changeTexture(50);
		} else {
			changeTexture(100);
		}
	}
	
	/// <summary>
	/// returns the life
	/// </summary>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	int getLife() {
		return life;
	}

	/// <summary>
	/// Valid parameters are 25, 50 or 100 and will will change the current texture
	/// of the object
	/// </summary>
	/// <param name="value">
	/// A <see cref="System.Int32"/>
	/// </param>
	private void changeTexture(int value) {
		switch(value) {
			case 25:
				packedSprite.PlayAnim("25");
				break;
			case 50:
				packedSprite.PlayAnim("50");
				break;
			case 100:
				packedSprite.PlayAnim("100");
				break;
		}
	}
	
	/// <summary>
	/// Damages itens and display information on this damage with SpriteText
	/// </summary>
	/// <param name="value">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void changeLife(int value) {
		// Negative values heal. Life is clamped to 0 to 100, but the text shows the unclamped
		// value.
		life = Mathf.Clamp(life - value, 0, 100);
		
		if (value != 0) {
			damageDone (value);
		}
		
		verifyLife ();
	}
	
	/// <summary>
	/// Gathers gold and display the shinnig information with SpriteText
	/// </summary>
	/// <param name="value">
	/// A <see cref="System.Single"/>
	/// </param>
	void gatherGold(float value) {
		// Example: value 56.5 at life 50 gives floor(28.25) = 28. TV ignores life and takes the
		// full value.
		int moneyGathered = Mathf.FloorToInt ((value * 1.0f / 100.0f) * getLife ());
		
		if(getType().Equals("TV")) {
			moneyGathered = Mathf.FloorToInt(value);
		}
		
		// Even a nearly dead item pays at least 1, and no item pays more than 100.
		moneyGathered = Mathf.Clamp(moneyGathered, 1, 100);
		
		GameObject numberGo = (GameObject)Instantiate(Resources.Load("Number"), transform.position + Vector3.back, Quaternion.identity);
		SpriteText sprText = numberGo.GetComponent<SpriteText>();
		sprText.Text = "O" + moneyGathered;
		sprText.Color = new Color(1,200.0f/255.0f,39.0f/255.0f);
		iTween.MoveBy(numberGo, Vector3.up * 2.0f, 1.5f);
		Destroy(numberGo, 1.5f);
			
		GameManager.Instance.GainMoney(moneyGathered);
	}
	
	/// <summary>
	/// Display a damage (positive or negative) with SpriteText
	/// </summary>
	/// <param name="dmg">
	/// A <see cref="System.Int32"/>
	/// </param>
	void damageDone(int dmg) {
		GameObject numberGo = (GameObject)Instantiate(Resources.Load("Number"), transform.position + Vector3.back, Quaternion.identity);
		SpriteText sprText = numberGo.GetComponent<SpriteText>();
		sprText.Text = (dmg < 0 ? "@" : "E") + Mathf.Abs(dmg);
		sprText.Color = dmg > 0 ? Color.red : Color.green;
		// The text rises by |dmg| / 5, so 10 damage rises 2 units.
		iTween.MoveBy(numberGo, Vector3.up * (Mathf.Abs(dmg) / 5.0f), 1.5f);
		Destroy(numberGo, 1.5f);
	}
	
	/// <summary>
	/// If the object is a disaster like rain, it'll damage
	/// If it's an item, it will damage if the power of the
	/// impact is greater than the impact threshould.
	/// Then it'll change the life.
	/// </summary>
	/// <param name="collision">
	/// A <see cref="Collision"/>
	/// </param>
	void OnCollisionEnter(Collision collision) {
		Item item = collision.gameObject.GetComponent<Item>();
		Ground ground = collision.gameObject.GetComponent<Ground>();

		if (collision.gameObject.GetComponent<Disaster>() != null) {
			// Disasters deal damage only during a cataclysm, using the value from the damage
			// table.
			if(Clock.cataclysm) {
				changeLife (ItemManager.getDamage (DisasterManager.getDisasterType (), type));
			}
		}
		else if (!isDragging && (item == null || !item.isDragging)) {
			// Both thresholds are compared with squared magnitudes. Example: forceThreshold 100
			// and impact 300 give (300 - 100) / 40 = 5 damage, and the cap of 10 is reached at
			// 500.
			if (collision.relativeVelocity.sqrMagnitude > collisionThreshold) {
				float force =  collision.impactForceSum.sqrMagnitude;

				if (force >= forceThreshold) {
					force -= forceThreshold;
					force = Mathf.Clamp(force / 40, 0, 10);
					
					if (force > 0) {
						// Rounding can give 0, which changes nothing and shows no text.
						changeLife(Mathf.RoundToInt(force));
					}
				}
			}
		}
		
		// just add if it is collisioning with an object or a ground
		if(item || ground) {
			groundItemList.Add(collision.gameObject);
		}
	}
	
	/// <summary>
	/// To remove that collision from the list
	/// </summary>
	/// <param name="collision">
	/// A <see cref="Collision"/>
	/// </param>
	void OnCollisionExit(Collision collision) {
		Ground ground = collision.gameObject.GetComponent<Ground>();
		Item item = collision.gameObject.GetComponent<Item>();
			
		if(item || ground) {
			groundItemList.Remove(collision.gameObject);
		}
	}
}

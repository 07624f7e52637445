/*
 * Runs the wind disaster as a trigger. The first collider to overlap it starts startWind, which
 * spawns leaf particles on one screen edge and, two seconds later, lets OnTriggerStay push
 * overlapping non-Stone Items sideways by the static windForce. iTween callbacks ramp two particle
 * quantities, and OnTriggerStay copies them into the emitters. When the day starts ending, the
 * force returns to its Awake value and the quantities ramp to their maximums.
 */
using UnityEngine;
using System.Collections;

public class DisasterWind : MonoBehaviour {
	
	/// <summary>
	/// Random.Range with ints excludes the upper bound, so this is 0 or 1 and Start picks each side
	/// half the time.
	/// </summary>
	private int random = Random.Range(0, 2);
	
	public static float windForce = 0f;
	public static float angleLeaves = 0;
	public float windForceVar;
	public float minParticles;
	public float minForce;
	public GameObject leaves;
	private GameObject leavesGO;
	private ParticleSystem particles1;
	private ParticleSystem particles2;

	private float maxQuantityParticles1;
	private float maxQuantityParticles2;
	private float quantityParticles1 = 0f;
	private float quantityParticles2 = 0f;
	private float tempForce = 0f;
	
	private bool isWind = false;
	private bool fromLeft = false;
	private bool isParticle = false;
	private bool windIsReady = false;
	private bool strongWind = false;
	
	private float windTimer{
		get{
			return Clock.getFullDayTime() - Clock.getTime();
		}
	}
	
	void Awake() {
		// Example: intensity 2 and windForceVar 50 give 200, so the particle maximums below become
		// 45 and 50, and tempForce keeps 200 for the day-ending reset.
		windForce = 100f + DisasterManager.getIntensity() * windForceVar;
		tempForce = windForce;
		maxQuantityParticles1 = 25f + (windForce/10f);
		maxQuantityParticles2 = 30f + (windForce/10f);
		
		if(AudioManager.Instance.PlayMusic)
			audio.Play();
	}
	
	void Start () {
		windIsReady = false;
		isParticle = false;
		strongWind = false;
		isWind = false;
	
		if(random > 0) {
			fromLeft = true;
		}
		else {
			fromLeft = false;
		}
		
		transform.position = new Vector3(0.0f, 2.7f, 100.0f);
	}
	
	void Update() {
		// Start parks the object at z 100 and every Update moves it to z 1.7, so overlaps begin
		// only after the first frame.
		transform.position = new Vector3(0.0f, 2.7f, 1.7f);
	}
	
	private void OnTriggerStay(Collider collider) {
		// strongWind limits this ramp to one start per instance; both tweens run two seconds
		// shorter than dayEndingTime.
		if(Clock.Instance.isDayEnding && !strongWind) {
			strongWind = true;
			setWindForce(tempForce);
			
			iTween.ValueTo(gameObject, iTween.Hash("from", minParticles, "to", maxQuantityParticles1, "time", (Clock.Instance.dayEndingTime - 2), "onupdatetarget", gameObject, "onupdate", "valueToParticles1", "easeType", iTween.EaseType.linear));
			iTween.ValueTo(gameObject, iTween.Hash("from", minParticles, "to", maxQuantityParticles2, "time", (Clock.Instance.dayEndingTime - 2), "onupdatetarget", gameObject, "onupdate", "valueToParticles2", "easeType", iTween.EaseType.linear));		
		}
		
		if(!GUIManager.isPause) {
	 	
			// isWind is set on the coroutine's first line, so only one startWind runs.
			if(!isWind) {
				StartCoroutine(startWind());
			}
			else {
				if(collider.gameObject.GetComponent<Item>() != null) {
					if(fromLeft) {
						setLeavesAngle(-270);
						
						// Stone Items are never pushed, and nothing is pushed until windIsReady
						// turns true.
						if(!collider.GetComponent<Item>().getType().Equals("Stone") && windIsReady) {
							collider.rigidbody.AddForce(Vector3.right * windForce);
						}

						if(isParticle) {
							// Emission stays at 0.5 until either quantity passes 15, then rises to
							// 1.5; the quantities also set the start speed.
							if((quantityParticles1 <= 15) && (quantityParticles2 <= 15)) {
								particles1.emissionRate = 0.5f;
								particles2.emissionRate = 0.5f;
							}						
							else {
								particles1.emissionRate = 1.5f;
								particles2.emissionRate = 1.5f;
							}
						
							particles1.startSpeed = quantityParticles1;
							particles2.startSpeed = quantityParticles2;						
						}
						
					}
					else {
						setLeavesAngle(-90);
						
						if(!collider.GetComponent<Item>().getType().Equals("Stone") && windIsReady) {
							collider.rigidbody.AddForce(-Vector3.right * windForce);
						}
						
						if(isParticle) {
							if((quantityParticles1 <= 15) && (quantityParticles2 <= 15)) {
								particles1.emissionRate = 0.5f;
								particles2.emissionRate = 0.5f;
							}
							else {
								particles1.emissionRate = 1.5f;
								particles2.emissionRate = 1.5f;
							}
							
							particles1.startSpeed = quantityParticles1;
							particles2.startSpeed = quantityParticles2;						
						}
					}
				}		
			}
		}
	}

	void OnDestroy() {
		if(leavesGO) { 
			leavesGO.SendMessage("destroyParticles");	
		}
	}
	
	IEnumerator startWind() {
		isWind = true;
		
		if(fromLeft)
			startParticle(DisasterManager.getMinX());
		else
			startParticle(DisasterManager.getMaxX());
			
		yield return new WaitForSeconds(2f);
		
		windIsReady = true;
	}
	
	void startParticle(float posX) {
		isParticle = true;
		
		DisasterManager.Instance.valueTo(0f, minForce, Clock.Instance.DayStartsEndingTime() - 2, iTween.EaseType.easeInExpo);
		
		// Leaves1 and Leaves2 must be children of the leaves prefab, or the lookups below throw.
		leavesGO = (GameObject)Instantiate(leaves, new Vector3(posX, 0f, 0f), new Quaternion(0, 0, 0, 0));
		particles1 = leavesGO.transform.Find("Leaves1").GetComponent<ParticleSystem>();
		particles2 = leavesGO.transform.Find("Leaves2").GetComponent<ParticleSystem>();
	
		// These callbacks are found by method name, so renaming valueToParticles1 or
		// valueToParticles2 stops the ramp.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", minParticles, "time", (Clock.Instance.DayStartsEndingTime() - 2), "onupdatetarget", gameObject, "onupdate", "valueToParticles1", "easeType", iTween.EaseType.linear));
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", minParticles, "time", (Clock.Instance.DayStartsEndingTime() - 2), "onupdatetarget", gameObject, "onupdate", "valueToParticles2", "easeType", iTween.EaseType.linear));

		// The emitters start silent; OnTriggerStay sets their rate on later calls.
		particles1.emissionRate = 0f;
		particles2.emissionRate = 0f;
	}
	
	private static void setLeavesAngle(float angle) {
		angleLeaves = angle;
	}
	
	public static float getLeavesAngle() {
		return angleLeaves;
	}
	
	public static void setWindForce(float value) {
		windForce = value;
	}
	
	public static float getWindForce() {
		return windForce;
	}
	
	void valueToParticles1(float value) {
		quantityParticles1 = value;
	}
	
	void valueToParticles2(float value) {
		quantityParticles2 = value;
	}
}

/*
 * Shakes grounded items and the camera at the end of a cataclysm day, and damages items that stay
 * in its trigger. The object waits off to the side until Clock reports the day ending. It then
 * moves into the play area and shakes the camera every 0.05 seconds until destroyed, and OnDestroy
 * resets the camera. Each item entering the trigger gets one damage coroutine, tracked in
 * damaging, which repeats while the item is still in inside. OnTriggerExit removes it from inside,
 * so the loop stops on its next tick.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DisasterEarthquake : MonoBehaviour
{
	public float earthquakeVar;
	public int earthquakeDmg;
	// items in the quake, and those a damage loop runs for
	private List<Collider> inside = new List<Collider>();
	private List<Collider> damaging = new List<Collider>();
	
	private float eqTimer
	{
		get
		{
			return Clock.getFullDayTime() - Clock.getTime();
		}
	}
	
	private Vector3 vector3Force {
		get
		{
			// Random.Range with ints excludes 4, so values 2 and 3 both push down: half the pushes
			// go down, and a quarter each go left and right.
			int v = Random.Range(0,4);
			if(v == 0)
				return Vector3.right;
			else if (v == 1)
				return -Vector3.right;
			return -Vector3.up;
		}
	}
	
	private float earthquakeForce {
		get
		{
			// On day 4 intensity is 0.2, so an earthquakeVar of 100 gives a force of 320.
			return 300 + DisasterManager.getIntensity()*earthquakeVar;
		}
	}
	
	void Awake () {
		transform.position = new Vector3(0, 2.7f, 100);
		if (AudioManager.Instance.PlayMusic)
			audio.Play();
	}
	
	void Start () {
		StartCoroutine(startEarthquake());
	}
	
	void OnTriggerEnter (Collider collider) {
		if (!GUIManager.isPause)
		{
			if (collider.gameObject.GetComponent<Item>() != null)
			{
				if ( collider.gameObject.GetComponent<Item>().getIsGrounded())
					collider.rigidbody.AddForce(vector3Force * earthquakeForce);
	
				inside.Add(collider);
				if (!damaging.Contains(collider))
				{
					damaging.Add(collider);
					StartCoroutine(dealDamage(collider, DisasterManager.getIntensity()));
				}
			}
		}
	}
	
	void OnTriggerStay (Collider collider)
	{
		Item item = collider.gameObject.GetComponent<Item>();
		if (!GUIManager.isPause && item != null && item.getIsGrounded()){
			collider.rigidbody.AddForce(vector3Force * earthquakeForce);
		}
	}
	
	void OnTriggerExit (Collider collider)
	{
		inside.Remove(collider);
	}
	
	private IEnumerator dealDamage(Collider collider, float time)
	{
		// The wait is a fifth of the day timer minus the intensity passed in, so later days hit
		// more often. The same time goes to every repeat, and only items that are grounded or
		// screwed take damage.
		yield return new WaitForSeconds(Clock.getDayTimer()/5 - time);
		
		if (collider && inside.Contains(collider))
		{
			Item item = collider.gameObject.GetComponent<Item>();
			if (item)
				if (item.getIsGrounded() || item.screw)
				{
					collider.gameObject.SendMessage("changeLife", ItemManager.getDamage(DisasterManager.getDisasterType(), collider.gameObject.GetComponent<Item>().getType()));
				}
			
			StartCoroutine(dealDamage(collider, time));
		}
		else
			damaging.Remove(collider);
	}
	
	private IEnumerator startEarthquake()
	{
		yield return new WaitForSeconds(0.1f);
		
		if (Clock.Instance.isDayEnding)
		{
			transform.position = new Vector3(0, 2.7f, 1.7f);
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(startShaking());
		}
		else
			StartCoroutine(startEarthquake());
	}
	
	private IEnumerator startShaking()
	{
		Camera.mainCamera.GetComponent<Cam>().shake();
		yield return new WaitForSeconds(0.05f);
		StartCoroutine(startShaking());
	}
	
	void OnDestroy(){
		if (Camera.mainCamera.GetComponent<Cam>())
			Camera.mainCamera.GetComponent<Cam>().reset();
	}
}

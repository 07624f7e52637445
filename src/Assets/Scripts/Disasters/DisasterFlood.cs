/*
 * Raises a water volume during a cataclysm day's ending, pushes the items in it and damages them
 * every half second. Awake places it low and lifts it 3 units slowly until the ending starts.
 * startFlood polls every 0.1 s, then tweens the water to floodPosition over 2 s, holds it for
 * dayEndingTime minus 2 s and moves it back out. While flooding, Update starts a single
 * self-repeating dealDamage loop over itemList. Once goingDown is set, Update clears the list and
 * the loop ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DisasterFlood : MonoBehaviour {

	public float floodForceVar;
	public float floodPositionVar;
	public int floodDmg;
	public List<GameObject> itemList = new List<GameObject>();
	private Vector3 initialPosition = new Vector3(0, -42, -2);
	
	private bool goingDown;
	private bool isFlood;
	private bool isDealingDamage;
	
	private float floodTimer
	{
		get{ return Clock.getFullDayTime()-Clock.getTime(); }
	}
	
	private float floodPosition
	{
		// Intensity 0.2 with a floodPositionVar of 50 gives 10 - 35 = -25; the clamp keeps the
		// surface between -38 and 1.
		get{return Mathf.Clamp(DisasterManager.getIntensity()*floodPositionVar-35, -38, 1);}
	}
	
	private Vector3 vector3Force{
		get
		{	int v = Random.Range(0,4);
			if(v == 0)
				return Vector3.right/3;
			else if (v == 1)
				return -Vector3.right/3;
			// Values 2 and 3 both lift, so half the pushes go up, and the sideways pushes are a
			// third as strong.
			return Vector3.up;
		}
	}
	
	private float floodForce
	{
		get
		{
			return DisasterManager.getIntensity() + floodForceVar;
		}
	}
	
	// Use this for initialization
	void Awake () {
		transform.position = initialPosition;
		iTween.MoveBy(gameObject, iTween.Hash("amount", Vector3.up*3, "time", Clock.Instance.DayStartsEndingTime()-2, "easeType", iTween.EaseType.linear));
	}
	
	void Start(){
		isDealingDamage = false;
		isFlood = false;
		goingDown = false;

		StartCoroutine(startFlood());
	}
	
	// Update is called once per frame
	void Update () {
		if (isFlood && !goingDown)
		{
			if (!isDealingDamage)
				StartCoroutine(dealDamage(itemList));
		}
		else if (goingDown)
			itemList.Clear();
	}
	
	void OnTriggerEnter (Collider collider) {
		if (collider.GetComponent<Item>() != null)
			itemList.Add(collider.gameObject);
		
		if(!GUIManager.isPause && collider.gameObject.GetComponent<Item>() != null){
			collider.rigidbody.AddForce(vector3Force*floodForce);
			
			if (AudioManager.Instance.PlayMusic)
				audio.Play();
		}
	}
	
	void OnTriggerStay (Collider collider)
	{
		if (!GUIManager.isPause && collider.rigidbody){
			collider.rigidbody.AddForce(vector3Force*floodForce);
		}
	}
	
	void OnTriggerExit (Collider collider)
	{
		itemList.Remove(collider.gameObject);
	}
	
	private IEnumerator dealDamage(List<GameObject> list)
	{
		isDealingDamage = true;
		
		if (list.Count > 0)
		{
			foreach(GameObject go in list)
				go.SendMessage("changeLife", ItemManager.getDamage(DisasterManager.getDisasterType(), go.GetComponent<Item>().getType()));
		}
	
		
		if (!goingDown){
			yield return new WaitForSeconds (0.5f);
			StartCoroutine(dealDamage(list));
		}
		else
			yield break;
	}
	
	private IEnumerator startFlood()
	{
		yield return new WaitForSeconds(0.1f);
		
		if (Clock.Instance.isDayEnding)
		{
			iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.position.x, floodPosition, transform.position.z), "time", 2, "easeType", iTween.EaseType.linear));
			isFlood = true;
			yield return new WaitForSeconds(Clock.Instance.dayEndingTime-2);
			goingDown = true;
			iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(initialPosition.x, initialPosition.y, -10), "time", 2, "easeType", iTween.EaseType.linear));
		}
		else
			StartCoroutine(startFlood());
	}
}

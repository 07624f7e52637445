/*
 * Counts consecutive day endings where every Item under GameManager has type itemName, completing
 * after numberOfDays of them.
 */
using UnityEngine;

// survive "X" days with "Y" kind of items
public class ObjectiveSurviveDaysWithItems: Objective {
	public int numberOfDays;
	public string itemName;
	
	private int counter; 
	private int currDay; 
	
	// Update is called once per frame
	void Update () {
		if(done)
			return;
		
		// currDay limits the check to once per ending day.
		if(currDay != Clock.getDay() && Clock.Instance.isDayEnding) {
			
			bool damageNotAllowed = true;
			// An empty truck passes; any other type resets the streak.
			foreach( Item item in GameManager.Instance.GetComponentsInChildren<Item>()) {
				if(!item.getType().Equals(itemName)) {
					damageNotAllowed = false;
					break;
				}
			}
			
			if(damageNotAllowed) {
				if(Clock.getDay() != currDay) {
					counter++;
					
					if(counter >= numberOfDays) {
						done = true;
						GameManager.Instance.ObjectiveCompleted();
					}
				}
			}
			else {
				counter=0;
			}
			
			currDay = Clock.getDay();
		}
	}
}

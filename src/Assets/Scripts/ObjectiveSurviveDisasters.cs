using UnityEngine;

// to survivie "X" times a night with "Y" disaster
public class ObjectiveSurviveDisasters: Objective {
	public int numberOfTimes;
	public string disasterName;
	
	private int counter; 
	private string currDisaster; 
	
	// Update is called once per frame
	void Update () {
		if(done)
			return;
		
		// Waits until the disaster type changes. Day 0 is ignored.
		if(currDisaster == DisasterManager.getDisasterType() || Clock.getDay() == 0) {
			return;
		}
		
		// Counts a finished run of disasterName when the type switches away from it.
		if(currDisaster == disasterName) {
			counter++;
			
			if(counter >= numberOfTimes) {
				done = true;
				GameManager.Instance.ObjectiveCompleted();
			}
		}
		currDisaster = DisasterManager.getDisasterType();
	}
}

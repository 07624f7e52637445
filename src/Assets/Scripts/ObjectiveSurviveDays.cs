using UnityEngine;

// survive "X" Days
public class ObjectiveSurviveDays : Objective {
	public int day;
	// Update is called once per frame
	void Update () {
		if(done)
			return;
		
		// Checked only while Clock.newDay is set, on that day or later.
		if(Clock.newDay && Clock.getDay() >= day) {
			done = true;
			GameManager.Instance.ObjectiveCompleted();
		}
	}
}

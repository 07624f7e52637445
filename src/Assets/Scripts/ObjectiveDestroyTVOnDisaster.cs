using UnityEngine;

//destroy tv on a specific disaster
public class ObjectiveDestroyTVOnDisaster: Objective {
	public string disasterName;
	public int day;
	
	// Update is called once per frame
	void Update () {
		if(done)
			return;
		
		// Needs game over during the named disaster on that day or later.
		if(GameManager.Instance.gameOver && disasterName.Equals(DisasterManager.getDisasterType()) && Clock.getDay() >= day) {
			done = true;
			GameManager.Instance.ObjectiveCompleted();
		}	
	}
}

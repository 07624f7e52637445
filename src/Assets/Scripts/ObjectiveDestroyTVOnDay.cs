using UnityEngine;

// destroy TV on an Day
public class ObjectiveDestroyTVOnDay: Objective {
	public int day;
	// Update is called once per frame
	void Update () {
		if(done)
			return;
		
		// Only the exact day counts. Game over on any other day is ignored.
		if(GameManager.Instance.gameOver && Clock.getDay() == day) {
			done = true;
			GameManager.Instance.ObjectiveCompleted();
		}
	}
}

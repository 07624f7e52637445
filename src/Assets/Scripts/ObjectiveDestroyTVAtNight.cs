using UnityEngine;

// destroy TV during the Night
public class ObjectiveDestroyTVAtNight: Objective {
	
	// Update is called once per frame
	void Update () {
		if(done)
			return;
		
		// Completes on game over at any point outside a cataclysm.
		if(GameManager.Instance.gameOver && !Clock.cataclysm) {
			done = true;
			GameManager.Instance.ObjectiveCompleted();
		}
	}
}

using UnityEngine;

// reachs "X" amount of money
public class ObjectiveMoney: Objective {
	public int amount;
	
	// Update is called once per frame
	void Update () {
		if(done)
			return;
		
		// Completes the first frame money reaches the amount, even briefly.
		if(GameManager.Instance.money >= amount) {
			done = true;
			GameManager.Instance.ObjectiveCompleted();
		}	
	}
}

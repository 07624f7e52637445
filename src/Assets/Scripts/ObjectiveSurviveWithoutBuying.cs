using UnityEngine;

//  survive "X" nights without buying "Y" at the shop
public class ObjectiveSurviveWithoutBuying: Objective {
	public int numberOfDays;
	private int counterOfDays;
	private int currMoney;
	
	void Start () {
		// The shared purchase counter starts from zero for this objective.
		PlayerPrefs.SetInt("NumberOfBuys", 0);
	}
	
	// Update is called once per frame
	void Update () {
		if(done)
			return;
		
		if(Clock.newDay) {	
			if(PlayerPrefs.GetInt("NumberOfBuys") == 0) {
				counterOfDays++;
				
				// Strictly greater: numberOfDays 3 needs 4 new days without buys.
				if(counterOfDays > numberOfDays) {
					done = true;
					GameManager.Instance.ObjectiveCompleted();
				}
			}
			else {
				counterOfDays = 0;
				// Clears purchases so the next day starts a fresh check.
				PlayerPrefs.SetInt("NumberOfBuys", 0);
			}
		}
	}
}

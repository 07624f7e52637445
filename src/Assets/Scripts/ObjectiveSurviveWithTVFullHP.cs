using UnityEngine;

//  survive "X" nights with the TV with 100% of life
public class ObjectiveSurviveWithTVFullHP: Objective {
	public int numberOfDays;
	private int counterOfDays;
	/// <summary>
	/// Starts at 1, so the first day change is counted.
	/// </summary>
	private int currDay = 1;
	
	// Update is called once per frame
	void Update () {
		if(done)
			return;
		
		// Any life below 100 resets the streak and skips the currDay update.
		if(GameManager.Instance.tv && GameManager.Instance.tv.GetComponent<Item>().life < 100) {
			counterOfDays = 0;
			return;
		}
		
		if (Clock.getDay() != currDay) {		
			counterOfDays++;
			
			if(counterOfDays >= numberOfDays) {
				done = true;
				GameManager.Instance.ObjectiveCompleted();
			}
		}
		currDay = Clock.getDay();
	}
}

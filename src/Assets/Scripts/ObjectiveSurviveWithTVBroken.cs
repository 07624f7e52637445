using UnityEngine;

//  survive "X" nights with the TV with 0% of life
public class ObjectiveSurviveWithTVBroken: Objective {
	public int numberOfDays;
	private int counterOfDays;
	
	// Update is called once per frame
	void Update () {
		if(done)
			return;
		
		// Life above 25 resets the streak. With no TV, new days still count.
		if(GameManager.Instance.tv && GameManager.Instance.tv.GetComponent<Item>().life > 25) {
			counterOfDays = 0;
			return;
		}
		
		if (Clock.newDay) {		
			counterOfDays++;
			
			if(counterOfDays >= numberOfDays) {
				done = true;
				GameManager.Instance.ObjectiveCompleted();
			}
		}
	}
}

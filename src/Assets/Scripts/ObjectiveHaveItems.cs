using UnityEngine;

// the number of items in the truck
public class ObjectiveHaveItems: Objective {
	public int numberOfItems;
	
	// Update is called once per frame
	void Update () {
		if(done)
			return;
		
		// Counts active Item components anywhere under the GameManager.
		if(numberOfItems <= GameManager.Instance.GetComponentsInChildren<Item>().Length) {
			done = true;
			GameManager.Instance.ObjectiveCompleted();
		}
	}
}

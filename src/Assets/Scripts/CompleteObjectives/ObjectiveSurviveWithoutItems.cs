/*
 * Counts day changes that happen while the GameManager object has no children, resets the count
 * when a child appears, and reports completion once numberOfDays is reached.
 */
using UnityEngine;

public class ObjectiveSurviveWithoutItems : Objective
{
    public int numberOfDays;    
    private int counterOfDays;
    private int currDay = 1;
    
    // Update is called once per frame
    void Update()
    {
        if (done)
        {
            return;
        }
        // The day is counted only on the frame its number changes, such as from 1 to 2.
        if (Clock.getDay() != currDay && GameManager.Instance.transform.childCount == 0)
        {
            counterOfDays++;
            if (counterOfDays >= numberOfDays)
            {
                done = true;
                GameManager.Instance.ObjectiveCompleted();
            }
        }
        if (GameManager.Instance.transform.childCount > 0 && counterOfDays != 0)
        {
            counterOfDays = 0;
        }
        // This is saved every frame so that the next frame can spot a day change.
        currDay = Clock.getDay();
    }
}

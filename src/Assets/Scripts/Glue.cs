/*
 * Shrinks its object each day, and after counter days destroys the object and its joints.
 */
using UnityEngine;
using System.Collections.Generic;

public class Glue : MonoBehaviour {
    public int counter;
    private int initialDay;
    public List<FixedJoint> fixedJoints;
	private Vector3 localScale;

    void Start () {
        initialDay = Clock.getDay();
		localScale = transform.localScale;
    }
    
    void Update () {
        // Scale is 1 - days/(counter+2): for counter 3 it is 0.8 after one day and 0.6 after two,
        // and the object goes at day three.
        float scalation = 1f/(counter+2);
        scalation = 1-scalation*(Clock.getDay()-initialDay);
        transform.localScale = new Vector3(localScale.x*scalation, localScale.y*scalation, 1);
        if (counter <= Clock.getDay()-initialDay) {
            foreach (FixedJoint fj in fixedJoints)
                Destroy(fj);
            Destroy(gameObject);
        }
    }

}

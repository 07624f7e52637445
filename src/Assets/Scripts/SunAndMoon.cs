/*
 * Swaps the sun and moon as the clock runs through the day. Near the end of the full day the sun
 * sinks and the moon rises. Once time passes 90% of the night timer the moon sinks and the sun
 * rises, with a rooster sound from day 2 on. The sunRise and moonRise flags make each swap start
 * only once per transition.
 */
using UnityEngine;
using System.Collections;

public class SunAndMoon : MonoBehaviour {
    public Transform moon;
    public Transform sun;

    public Transform moonPositionUp;
    public Transform moonPositionDown;

    public Transform sunPositionUp;
    public Transform sunPositionDown;

    bool sunRise;
    bool moonRise;

	// Update is called once per frame
	void Update () {
        float time = Clock.getTime();
        float dayTime = Clock.getFullDayTime();
        float night = Clock.Instance.nightTimer;

        // For example, with a full day of 100 and a nightTimer of 20, time above 99 starts the
        // night swap, and time above 18 (but not above 99) starts the day swap.
        if (time > dayTime*0.99f)
        {
            if (!moonRise)
            {
                moonRise = true;
                sunRise = false;
                StartCoroutine(Night());
            }
        }
        else if (time > night*0.9f)
        {
            if (!sunRise)
            {
                sunRise = true;
                moonRise = false;
                StartCoroutine(Day());
            }
        }
    }

    IEnumerator Night() {
        iTween.MoveTo(sun.gameObject, iTween.Hash("position", sunPositionDown.position, "time", 1f, "easetype", iTween.EaseType.easeInExpo));
        yield return new WaitForSeconds(1);
        iTween.MoveTo(moon.gameObject, iTween.Hash("position", moonPositionUp.position, "time", 1f, "easetype", iTween.EaseType.easeOutExpo)); 
    }

    IEnumerator Day() {
        iTween.MoveTo(moon.gameObject, iTween.Hash("position", moonPositionDown.position, "time", 1f, "easetype", iTween.EaseType.easeInExpo));
        yield return new WaitForSeconds(1);
        iTween.MoveTo(sun.gameObject, iTween.Hash("position", sunPositionUp.position, "time", 1f, "easetype", iTween.EaseType.easeOutExpo));
        if (Clock.getDay() != 1)
        {
            AudioManager.Instance.PlayAudioClip("rooster");
        }
    }
}

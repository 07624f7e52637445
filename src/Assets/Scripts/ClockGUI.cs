/*
 * Shows the day number and the clock. The sun marker slides from point1 to point2 by the fraction
 * of the cycle passed, and the ready button is shown only while Clock's hold timer runs.
 */
using UnityEngine;

public class ClockGUI : MonoBehaviour {

    public Transform littleSun;
    public Transform point1;
    public Transform point2;
    
    public GameObject readyBtn;
    public SpriteText timeoutLabel;
    public GameObject readyArrow;
    public SpriteText dayLabel;
    
    private int currDay;
    
	void Update () {

        if (currDay != Clock.getDay()) {
            currDay = Clock.getDay();
            dayLabel.Text = "Day " + currDay;
        }

        Vector3 pos = Vector3.Lerp(point1.position,point2.position, Clock.getTime() / Clock.getFullDayTime());
        littleSun.position = pos;
        
        if (Clock.Instance.notReadyTimer > 0) {
            // Entered only on the first frame of a hold; on day 1 a pointing arrow also bounces
            // for 4.5 seconds and is then destroyed.
            if (!readyBtn.active) {
                readyBtn.SetActiveRecursively(true);
                iTween.PunchScale(readyBtn, new Vector3(20, 20, 0), 2);
                if (Clock.getDay() == 1) {
                    readyArrow.SetActiveRecursively(true);
                    iTween.MoveBy(readyArrow, iTween.Hash("x", -1.2f,"time", .5f,"easetype", iTween.EaseType.easeInCubic,"looptype", iTween.LoopType.pingPong));
                    Destroy(readyArrow,4.5f);
                }
            }
            timeoutLabel.Text = string.Empty;
        }
        else{
            if (readyBtn.active) {
                readyBtn.SetActiveRecursively(false);
                // A destroyed arrow compares as false, so it is hidden only while it still exists.
                if (readyArrow)
                    readyArrow.SetActiveRecursively(false);
            }
        }
	}

}

/*
 * Runs the game's day cycle on static state that other scripts read through the static getters.
 * Each cycle lasts nightTimer + dayTimer seconds: it starts with night, crosses into day at
 * nightTimer, and near its end holds the clock for up to 60 seconds until Ready is called or the
 * hold runs out. When the cycle ends, the day count rises. One-frame flags (justNight, justDay,
 * justEndingDay, newDay) signal these changes, and the sky colour is blended through three phases.
 */
using UnityEngine;
using System.Collections;

public class Clock : MonoBehaviour {
    private static Clock instance;
    public static bool cataclysm;
    public float nightTimer;
    public float dayTimer;
    public Color skyDayColor;
    public Color skyEveningColor;
    public Color skyNightColor;
    public float skyTimer;
    public int skyPhase;

    private static float time;
    private static int dayScore;
    private static int wholeDay;
    private static float dayTime;
    private static float nightTime;

    public float notReadyTimer;
    public static bool justDay;
    public static bool justNight;
    public static bool newDay;
    public static bool justEndingDay;

    private int currDay;
    private float currClock;
    private GameObject skyPhaseGO;
    private GameObject newSkyPhaseGO;
    private Camera mainCamera;

    public bool isDayEnding;
    [HideInInspector]
    public float dayEndingTime = 9f;

    public static Clock Instance {
        get {
            return instance;
        }
    }

    void Awake () {
        instance = this;
    }

    public float DayStartsEndingTime () {
        return getDayTimer() - dayEndingTime;
    }

    void Start () {
        cataclysm = false;
        dayTime = dayTimer;
        nightTime = nightTimer;
        dayScore = 0;
        // The length is cut down to whole seconds, so 20 + 60.5 gives 80, and getFullDayTime
        // returns this int.
        wholeDay = Mathf.FloorToInt(nightTimer + dayTimer);
        mainCamera = Camera.main;
        // Starts day 1 with time at zero; currDay is still 0, so the first Update raises newDay
        // and justNight.
        resetTimer();
        mainCamera.backgroundColor = skyDayColor;
        skyPhase = 1;
    }

    void Update () {
        // justEndingDay lasts one frame: it is cleared on the frame after it is set.
        if (justEndingDay) {
            justEndingDay = false;
        }

        // The clock stands still while notReadyTimer counts down, and on day 1 it runs 1.6 times
        // as fast.
        if (notReadyTimer <= 0) {
            time += Time.deltaTime;
            if (getDay() == 1)
                time += Time.deltaTime * .6f;
        } else {
            notReadyTimer -= Time.deltaTime;
            if (notReadyTimer <= 0) {
                isDayEnding = true;
                justEndingDay = true;
            }
        }

        if (getTime() > getFullDayTime())
            resetTimer();

        // Once time is inside the last dayEndingTime seconds, the 60 second hold is armed one
        // time. isDayEnding keeps it from re-arming after it ends and is cleared only when time
        // leaves this window, which happens after the reset above.
        if (getTime() > getFullDayTime() - dayEndingTime) {
            if (notReadyTimer <= 0 && !isDayEnding)
                notReadyTimer = 60;
        } else {
            isDayEnding = false;
        }

        if (currDay != getDay()) {
            newDay = true;
            justNight = true;
            cataclysm = false;
            if (getDay() != 1) {
                skyTimer = 0;
                skyPhase = 3;
            }
        } else {
            newDay = false;
            justNight = false;
        }
        currDay = getDay();

        // Fires on the frame time crosses nightTime; cataclysm blocks a repeat until the next new
        // day clears it.
        if (currClock <= nightTime && getTime() > nightTime && !cataclysm) {
            justDay = true;
            cataclysm = true;
            StartCoroutine(day());
        } else {
            justDay = false;
        }
        currClock = getTime();

        phaseChange();
    }

    public static float getTime () {
        return time;
    }

    public static int getFullDayTime () {
        return wholeDay;
    }

    public static int getDay () {
        return dayScore;
    }

    public static float getDayTimer () {
        return dayTime;
    }

    public static float getNightTimer () {
        return nightTime;
    }

    void resetTimer () {
        time = 0;
        dayScore++;
    }

    /// <summary>
    /// Shows the day sky, then after 0.2 * dayTimer - 2 scaled seconds (10 for a dayTimer of 60)
    /// starts the evening blend.
    /// </summary>
    IEnumerator day () {
        skyPhase = 1;
        skyTimer = 0;
        yield return new WaitForSeconds(dayTimer - 2 - dayTimer / 10 * 8);
        skyPhase = 2;
        skyTimer = 0;
    }

    /// <summary>
    /// skyTimer is the blend factor, so phases 1 and 3 finish in one second and phase 2 takes 12.
    /// On day 1, phase 1 leaves the colour set in Start.
    /// </summary>
    void phaseChange () {
        skyTimer += Time.deltaTime;
        if (skyPhase == 1) {
            if (getDay() != 1)
                mainCamera.backgroundColor = Color.Lerp(skyNightColor, skyDayColor, skyTimer);
        } else if (skyPhase == 2) {
            mainCamera.backgroundColor = Color.Lerp(skyDayColor, skyEveningColor, skyTimer / 12);
        } else {
            mainCamera.backgroundColor = Color.Lerp(skyEveningColor, skyNightColor, skyTimer);
        }
    }

    /// <summary>
    /// Skips the rest of the hold: with notReadyTimer at 0 the next Update advances time, and
    /// isDayEnding stops the hold being armed again.
    /// </summary>
    public void Ready () {
        if (!GameManager.Instance.gameOver && !GUIManager.isPause) {
            isDayEnding = true;
            justEndingDay = true;
            notReadyTimer = 0;
        }
    }

    public static void resetDay () {
        dayScore = 0;
    }
}

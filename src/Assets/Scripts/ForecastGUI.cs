/*
 * Plays a TV-style forecast at the start of each night after day 1. It shows the icon child named
 * after DisasterManager's disaster type, then shrinks a copy of that icon into the corner, where
 * ForecastIcon removes it when the next day begins.
 */
using UnityEngine;
using System.Collections;

public class ForecastGUI : MonoBehaviour {

    public Transform iconSmallPosition;
    
    private bool isActive = false;
    public Transform icons;
    public GameObject images;

    void Start () {
        images.SetActiveRecursively(false);
    }
    
    void Update () {
        // isActive stays set until Activate ends, so the forecast runs once per night.
        if (Clock.getTime() < Clock.Instance.nightTimer && !isActive && Clock.getDay() != 1) {
            isActive = true;
            StartCoroutine(Activate());
        }
        if (GameManager.Instance.gameOver) Destroy(gameObject);
    }
    
    IEnumerator Activate () {
        iTween.PunchScale(images, Vector3.one*.5f, .5f);
        AudioManager.Instance.PlayAudioClip("turnOnTV");
        yield return new WaitForSeconds(1f);

        images.SetActiveRecursively(true);
        icons.gameObject.SetActiveRecursively(false);
        Transform forecastIcon = icons.FindChild(DisasterManager.getDisasterType());
        forecastIcon.gameObject.SetActiveRecursively(true);

        // Together with the one second before, this closes the screen 2.5 scaled seconds before
        // day.
        yield return new WaitForSeconds(Clock.Instance.nightTimer - 3.5f);
        iTween.ScaleTo(images, new Vector3(1,0,1),.3f);
        
        GameObject iconCopy = (GameObject) Instantiate(forecastIcon.gameObject, forecastIcon.position, forecastIcon.rotation);
        iconCopy.transform.parent = Camera.main.transform;
        iconCopy.AddComponent<ForecastIcon>();
        iTween.ScaleBy(iconCopy, new Vector3(.5f, .5f, 1), .9f);
        Vector3 iconPosition = iconSmallPosition.position - iconCopy.transform.position;
        iTween.MoveBy(iconCopy, iconPosition, .9f);

        AudioManager.Instance.PlayAudioClip("turnOffTV");
        yield return new WaitForSeconds(.3f);
        
        images.SetActiveRecursively(false);
        // Restores the scale that ScaleTo flattened, ready for the next showing.
        images.transform.localScale = Vector3.one*1.4f;
        
        // Ends after time passes nightTimer (nightTimer - 2.5 + 0.3 + 4 = nightTimer + 1.8), so
        // Update cannot restart it this cycle.
        yield return new WaitForSeconds(4f);

        isActive = false;
    }
}

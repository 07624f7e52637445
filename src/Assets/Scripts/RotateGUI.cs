/*
 * On touch platforms only, shows or hides both rotate buttons to follow the static showGUI flag.
 * RotateLeft and RotateRight set static flags saying which rotation direction is active, for other
 * code to read.
 */
using UnityEngine;

public class RotateGUI : MonoBehaviour {

    public static bool showGUI;
    public static bool isRotatingLeft, isRotatingRight;

    public GameObject btnLeft, btnRight;

	void Awake () {
        //will destroy object if it isnt an iphone or touch device
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {            
            Destroy(gameObject);
        }

	}
	
	// Update is called once per frame
	void Update () {
        if (showGUI && !btnLeft.active)
        {
            btnLeft.SetActiveRecursively(true);
            btnRight.SetActiveRecursively(true);
        }
        else if (!showGUI && btnLeft.active)
        {
            btnLeft.SetActiveRecursively(false);
            btnRight.SetActiveRecursively(false);
        }
	}

    void RotateLeft()
    {
        // Pressing either button while any rotation is active only clears this direction's flag.
        // For example, with right active, RotateLeft leaves right set and left false, so changing
        // direction takes two presses.
        if (!isRotatingRight && !isRotatingLeft)
        {
            isRotatingLeft = true;
        }
        else
        {
            isRotatingLeft = false;
        }
    }

    void RotateRight()
    {
        if (!isRotatingRight && !isRotatingLeft)
        {
            isRotatingRight = true;
        }
        else
        {
            isRotatingRight = false;
        }
    }
}

/*
 * Shows a frames-per-second counter in the bottom-left corner and keeps it alive across scene
 * loads.
 */
using UnityEngine;

public class DebugInfo : MonoBehaviour {
    float fps;
    int counter;
    float timer = 1;

    void Awake () {
        useGUILayout = false;
    }

    void Start () {
        DontDestroyOnLoad(gameObject);
    }
    
    void Update () {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            // This is the number of frames counted in the last second, shown with at least two
            // digits.
            fps = counter;
            counter = 0;
            timer = 1;
        }
        counter++;
    }

    void OnGUI()
    {
        GUI.Label(new Rect(10, Screen.height-25, 200, 25), fps.ToString("00"));
    }
}

/*
 * Connects the web player build to the Kongregate JavaScript API. On a web player the object
 * survives scene loads and asks the page to initialise the API with a callback into this object.
 * The callback stores the returned user id, name and auth token in static fields, which
 * UpdateScore and the splash-scene label read. On other platforms the object destroys itself in
 * Awake.
 */
using UnityEngine;

public class KongregateConnection : MonoBehaviour {
	
    public static bool isKongregate = false;
    public static int userId = 0;
    public static string username = "Guest";
    public static string gameAuthToken = string.Empty;

	private void Awake ()
	{
		useGUILayout = false;
		
		if(!Application.isWebPlayer) {
            Destroy(gameObject);
		}
	}

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        Connect();
    }
	
	// Connect to Kongregate and fetch user related info on page load
	private void Connect ()
	{
		// On pages without kongregateUnitySupport nothing is called back, so isKongregate stays
		// false and the Guest defaults remain.
		Application.ExternalEval(
			"if(typeof(kongregateUnitySupport) != 'undefined'){" +
			" kongregateUnitySupport.initAPI('KongregateConnection', " +
			"'OnKongregateAPILoaded');" +
			"};"
		);
	}
	
	// Kongregate API loader callback
	private void OnKongregateAPILoaded (string userInfoString)
	{
		isKongregate = true;

        // Expects pipe-separated id, username and token; for example "7|player|tok" gives userId 7
        // and username "player".
        string[] res = userInfoString.Split('|');
        userId = int.Parse(res[0]);
		username = res[1];
        gameAuthToken = res[2];
	}
	
	// Report high score to Kongregate
    public static void UpdateScore(string name, int score)
	{
		if(!isKongregate) {
            return;
		}
		
        Application.ExternalCall("kongregate.stats.submit", name, score);
    }

    private void OnGUI()
    {
        if (isKongregate && Application.loadedLevelName.Equals("Splash"))
        {
            GUI.Label(new Rect(10.0f, Screen.height - 25, 200.0f, 25.0f), "Connecting to Kongregate API");
        }
    }
}

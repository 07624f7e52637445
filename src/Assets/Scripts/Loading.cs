using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {

	void Start ()
    {
        StartCoroutine(LoadLevel());
	}

    IEnumerator LoadLevel()
    {
        yield return new WaitForSeconds(0.5f);
        try
        {
            // Falls back to Menu when no LoadLevel key is stored. The key is deleted afterwards,
            // so each request is used once.
            Application.LoadLevelAsync(PlayerPrefs.GetString("LoadLevel", "Menu"));
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            Application.LoadLevelAsync("Menu");
        }

        //at the first time the game is played there is no "LoadLevel" key (because the only scene in the loading is menu)
        PlayerPrefs.DeleteKey("LoadLevel");
    }
}

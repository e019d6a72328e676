/*
 * Shows an ad when showad is called; only a fully watched ad adds one to the saved levelcleared
 * count and reloads the current scene, while skipped or failed ads just log.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class Skiplevel : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Advertisement.Initialize("YOUR_GAME_ID");
    }
	
    public void showad()
    {
        Advertisement.Show(new ShowOptions(){resultCallback = HandleShowResult});

    }
    private void HandleShowResult(ShowResult result) {
        if (result == ShowResult.Finished) {
            Debug.Log ("Video completed - Offer a reward to the player");
            // GetInt gives 0 for an unset key, so the first reward stores 1.
            PlayerPrefs.SetInt("levelcleared",PlayerPrefs.GetInt("levelcleared")+1);
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else if (result == ShowResult.Skipped) {
            Debug.LogWarning ("Video was skipped - Do NOT reward the player");
            
        }
        else if (result == ShowResult.Failed) {
            Debug.LogError ("Video failed to show");
            
        }
    }
}

/*
 * Counts Player-tagged objects at start and clears the level once that many are inside the
 * trigger. On clear it saves progress and makes the arrived players cheer. One second later it
 * shows the success result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class goal : MonoBehaviour
{
	int playerinscene;
	int playernear;

	List<GameObject> playerarrive = new List<GameObject>();

	void Start()
	{
		// The count is taken once, so players added or removed later are not reflected.
		playerinscene = GameObject.FindGameObjectsWithTag("Player").Length;
	}

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.CompareTag("Player"))
        {
			// Each enter event adds to both the list and the counter, so a player with two
			// colliders counts twice.
			playerarrive.Add(col.gameObject);

			playernear++;
			if(playernear == playerinscene)
			{
				levelclear();
			}
        }
    }

    void OnTriggerExit(Collider col)
    {
        if(col.gameObject.CompareTag("Player") && playerarrive.Contains(col.gameObject))
		{
			playerarrive.Remove(col.gameObject);

			playernear--;
        }
    }

	void levelclear()
	{
		int SceneNum = SceneManager.GetActiveScene().buildIndex;

		// Max keeps the highest cleared build index. For example, clearing scene 3 after scene 5
		// leaves 5. The scene's own name key is then set to 1.
		PlayerPrefs.SetInt("levelcleared", Mathf.Max(SceneNum, PlayerPrefs.GetInt("levelcleared")));
		PlayerPrefs.SetInt(SceneManager.GetActiveScene().name, 1);

		foreach(GameObject child in playerarrive)
		{
			child.GetComponentInChildren<Animator>().SetTrigger("hooray");
		}

		Invoke("showresultpanel", 1f);
	}

	void showresultpanel()
	{
		FindObjectOfType<resultcanvas>().showresult(true);
	}
}

/*
 * Loads the scene whose name is passed in, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class scenechange : MonoBehaviour
{
    public void changethisscene(string whichscene)
    {
        SceneManager.LoadScene(whichscene);
    }
}

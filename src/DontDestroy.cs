/*
 * Keeps the first instance alive across scene loads; any later duplicate re-shows the survivor's
 * MenuPanel child and destroys its own object.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {
    private static DontDestroy instance = null;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != instance)
        {
            instance.gameObject.transform.Find("MenuPanel").gameObject.SetActive(true);
            Destroy(this.gameObject);
        }

    }

    // Use this for initialization
    void Start () {
	}
}

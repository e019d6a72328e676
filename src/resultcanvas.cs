using UnityEngine;

public class resultcanvas : MonoBehaviour
{
    //declare the win and lose panel
    public GameObject winpanel;
    public GameObject losepanel;
    public GameObject Optionstint;

    //the function that run game result
    public void showresult(bool winornot)
    {
        // The tint shows for both outcomes; panels are only ever switched on here.
        Optionstint.SetActive(true);
        //if we win, run win panel
        if(winornot)
        {
            winpanel.SetActive(true);
        }
        //if lose, run lose panel
        else
        {
            losepanel.SetActive(true);
        }
    }
}

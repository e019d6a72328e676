/*
 * Writes the level-progress key. hiddenset writes it only on every fifth call, and the count runs
 * across different values of num.
 */
using UnityEngine;

public class clearplayerpref : MonoBehaviour
{
	int n;

    public void setplayerpref(int num)
	{
		PlayerPrefs.SetInt("levelcleared", num);
    }
	public void hiddenset(int num)
	{
		n++;
		if(n == 5)
		{
			PlayerPrefs.SetInt("levelcleared", num);
			n = 0;
		}
	}
}

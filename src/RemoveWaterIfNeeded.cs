/*
 * Hides the assigned water object at scene start when the saved HideWater value is 1. Otherwise it
 * is left as it was placed.
 */
using UnityEngine;

public class RemoveWaterIfNeeded : MonoBehaviour 
{
    public GameObject water;

    // Use this for initialization
    void Start () 
    {
        if (PlayerPrefs.GetInt("HideWater", 0) == 1)
        {
            water.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}

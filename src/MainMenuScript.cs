/*
 * Sends the player to the "startGame" scene instead of the main menu when GamePlay.started is
 * false.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {
	
    void Awake() {
        if (!GamePlay.started)
        {
            Application.LoadLevel("startGame");
            return;
        }
    }

	// Update is called once per frame
	void Update () {
	}
}

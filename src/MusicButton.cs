/*
 * Music toggle button. Start loads the on and off materials and shows the one that matches
 * MusicEffect.isMute. A press followed by a release flips mute, stops or restarts the game music,
 * saves the flag and swaps the material.
 */
using UnityEngine;

public class MusicButton : MonoBehaviour {
	
	private Material on;
	private Material off;
	
	private bool wasClicked;
	
	// Use this for initialization
	void Start () {	
		on = Resources.Load("Materials/musicBtn") as Material;
		off = Resources.Load("Materials/musicOffBtn") as Material;
		
		// sharedMaterial changes the renderer's assigned material without creating a per-object
		// copy.
		gameObject.renderer.sharedMaterial = MusicEffect.isMute ? off : on;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnMouseDown() {
		wasClicked = true;
		
		Activate();	
	}
	
	void OnMouseUp() {	
		if(wasClicked) {
			wasClicked = false;
						
			MusicEffect.isMute = !MusicEffect.isMute;
            if (MusicEffect.isMute)
            {
                MusicEffect.Stop();
            }
            else
            {
                // Unmuting always plays the game music, whichever scene the button is in.
                MusicEffect.Play(Music.gamemusic);
            }
           
            // The saved value is the mute flag: 1 means muted and 0 means playing.
            PlayerPrefs.SetInt("MusicOn", MusicEffect.isMute == true ? 1 : 0);
            PlayerPrefs.Save();
			
			gameObject.renderer.sharedMaterial = MusicEffect.isMute ? off : on;
		}
	}
	
	void OnMouseEnter() {
		if(wasClicked) {
			Activate();
		}
	}
	
	void OnMouseExit() {
		wasClicked = false;
		
		Deactivate();
	}
	
	private void Activate() {
	}
	
	private void Deactivate() {
	}
}

/*
 * Menu button, also triggered by the Escape key, that returns to the main menu. It plays a click,
 * switches to menu music, calls EndGame(false) on both game singletons and loads "MainMenu".
 */
using UnityEngine;

public class GoToMenu : MonoBehaviour {
	
	private bool wasClicked;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Escape calls the same static routine as a click.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			GoBackToMenu();
		}
	}
	
	void OnMouseDown() {
		wasClicked = true;
		
		Activate();	
	}
	
	void OnMouseUp() {	
		if(wasClicked) {
			wasClicked = false;
			
			GoBackToMenu();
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
	
	/// <summary>
	/// Static, so it can be called without an instance. Both games are ended because either one may
	/// be running.
	/// </summary>
	public static void GoBackToMenu() {
		SoundEffect.Play(Sound.click);
		MusicEffect.Play(Music.menumusic);
		FFIARGame.Instance.EndGame(false);
		FFIARGamePvsP.Instance.EndGame(false);

		TransitionManager.instance.LoadScene("MainMenu");
	}
	
	private void Activate() {
	}
	
	private void Deactivate() {
	}
}

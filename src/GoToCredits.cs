/*
 * Menu button that opens the credits scene. A press followed by a release on the same object plays
 * a click, calls EndGame(false) on FFIARGame and loads "Credits" through TransitionManager.
 */
using UnityEngine;

public class GoToCredits : MonoBehaviour {
	
	private bool wasClicked;
	
	// Use this for initialization
	void Start () {
	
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
			
			SoundEffect.Play(Sound.click);			
			FFIARGame.Instance.EndGame(false);
			
			TransitionManager.instance.LoadScene("Credits");
		}
	}
	
	void OnMouseEnter() {
		if(wasClicked) {
			Activate();
		}
	}
	
	void OnMouseExit() {
		// Moving the pointer off the button cancels the press, so releasing elsewhere does
		// nothing.
		wasClicked = false;
		
		Deactivate();
	}
	
	private void Activate() {
	}
	
	private void Deactivate() {
	}
}

/*
 * Button for choosing the number of players. A press followed by a release on the same object
 * resets the turn to player one in both game singletons, then starts the matching game and loads
 * its scene. In the lite version the four-player button hides itself and shifts two other buttons.
 */
using UnityEngine;

public class ModeSelection : MonoBehaviour {
	public FFIARGameMode mode;
	public FFIARDifficulty difficulty;
	private bool wasClicked;
	
	// Use this for initialization
	void Start () {
		// Only the four-player button does this, and only in the lite version. It moves the two
		// named buttons 0.18 units along x and then deactivates itself, so it never receives
		// clicks.
		if (mode == FFIARGameMode.FourPlayers && GamePlay.version == Version.ffLite)
		{
			GameObject btn3PlayerGame = GameObject.Find("btn3PlayerGame");
			GameObject btn2PlayerGame = GameObject.Find("btn2PlayerGame");
			if (btn3PlayerGame != null && btn2PlayerGame != null)
			{
				Vector3 pos = new Vector3(0.18f, 0.0f, 0.0f);
				btn3PlayerGame.transform.position += pos;
				btn2PlayerGame.transform.position += pos;
			}
			//the UI is done for lite, there is no longer a four player button.
			//so don't init it.
			gameObject.SetActive(false);
		}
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
			// Both singletons are reset, since either may be used next.
			FFIARGame.Instance.currentTurn = FFIARPlayers.PlayerOne;
			FFIARGamePvsP.Instance.currentTurn = FFIARPlayers.PlayerOne;
			
			// currPlayMode is set before NewGame because ChangeTurn reads it to decide how many
			// players to cycle.
			switch(mode) {
				case FFIARGameMode.OnePlayer:
					FFIARGame.Instance.currPlayMode = mode;
					FFIARGame.Instance.difficulty = difficulty;
					FFIARGame.Instance.firstGame = true;
					// The one-player path uses FFIARGame with a 7 x 6 board and 4 to connect. The
					// scene name is shared with two players.
					FFIARGame.Instance.NewGame(7, 6, 4);
					
					TransitionManager.instance.LoadScene("GameMode2Player");
					break;
				case FFIARGameMode.TwoPlayers:
					FFIARGame.Instance.EndGame(false);
					
					FFIARGamePvsP.Instance.currPlayMode = mode;
					// One 7 x 6 board, 4 to connect, for a tie at 42 pieces.
					FFIARGamePvsP.Instance.NewGame(7, 6, 1, 4);
					TransitionManager.instance.LoadScene("GameMode2Player");
					break;
				case FFIARGameMode.ThreePlayers:
					FFIARGame.Instance.EndGame(false);
					
					FFIARGamePvsP.Instance.currPlayMode = mode;
					// Three linked boards of 4 columns by 6 rows, so a row can wrap across 12
					// columns in total.
					FFIARGamePvsP.Instance.NewGame(4, 6, 3, 4);
					TransitionManager.instance.LoadScene("GameMode3Player");
					break;
				case FFIARGameMode.FourPlayers:
					FFIARGame.Instance.EndGame(false);
					
					FFIARGamePvsP.Instance.currPlayMode = mode;
					FFIARGamePvsP.Instance.NewGame(4, 6, 4, 4);
					TransitionManager.instance.LoadScene("GameMode4Player");
					break;
			}			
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

/*
 * Restart button. A press followed by a release while the pointer is still over the button plays
 * the click sound, starts a new game for the mode given by scene, and loads that mode's scene.
 */
using UnityEngine;

public class RestartButtonScript : MonoBehaviour 
{
	public int scene;

    bool wasClicked = false;
	// Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () {	    
	}
    
    void OnMouseDown()
    {
        wasClicked = true;
        Activate();
    }

    void OnMouseUp()
    {
        // wasClicked is cleared when the pointer leaves, so pressing, dragging off and releasing
        // restarts nothing.
        if (wasClicked)
        {
            wasClicked = false;
            
            SoundEffect.Play(Sound.ButtonClicked);
			switch (scene)
			{ 
				case 0:
                    // Scene 0 restarts FFIARGame when its mode is set. Otherwise it restarts the
                    // PvsP game with 1 as the third argument. Both cases load the two-player
                    // scene.
                    if (FFIARGame.Instance.currPlayMode  != FFIARGameMode.NONE)
                    {
                        FFIARGame.Instance.NewGame(7, 6, 4);
                    }
                    else
                    {
                         FFIARGamePvsP.Instance.NewGame(7, 6, 1, 4) ;
                    }
                    TransitionManager.instance.LoadScene("GameMode2Player", true);
					break;
		        case 1:
                     // Scenes 1 and 2 pass 4 where scene 0 passes 7, with 3 or 4 as the third
                     // argument. Any other scene value only plays the click sound.
                     FFIARGamePvsP.Instance.NewGame(4, 6, 3, 4);
                     TransitionManager.instance.LoadScene("GameMode3Player", true);
					break;
				case 2:
                    FFIARGamePvsP.Instance.NewGame(4, 6, 4, 4);
                    TransitionManager.instance.LoadScene("GameMode4Player", true);
					break;
			}
        }
    }

    void OnMouseEnter()
    {
        if (wasClicked)
        {
            Activate();
        }
    }

    void OnMouseExit()
    {
        wasClicked = false;
        Deactivate();
    }

    void Activate()
    {
    }

    void Deactivate()
    {
    }
}

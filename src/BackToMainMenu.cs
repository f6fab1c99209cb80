/*
 * Plays the button sound and loads the MainMenu scene when a press and its release both land on
 * this object.
 */
using UnityEngine;

public class BackToMainMenu : MonoBehaviour
{
    private bool wasClicked;

    void OnMouseDown()
    {
        wasClicked = true;
    }

    void OnMouseUp()
    {
        if (wasClicked)
        {
            wasClicked = false;
            SoundEffect.Play(Sound.BUTTON);
            TransitionManager.instance.LoadScene("MainMenu", true);
        }
    }

    void OnMouseExit()
    {
        wasClicked = false;
    }
}

/*
 * Sound button. A completed click toggles the SoundEffect mute flag, saves it, and swaps between
 * the on and off materials to match.
 */
using UnityEngine;

public class SoundButton : MonoBehaviour 
{
    Material on;
    Material off;

    /// <summary>
    /// Set on press and cleared on exit, so only a release over the button counts.
    /// </summary>
    bool wasClicked = false;

    // Use this for initialization
    void Start()
    {

        on = Resources.Load("Materials/soundBtn") as Material;
        off = Resources.Load("Materials/soundOffBtn") as Material;

        // The material matches the mute state at load.
        gameObject.renderer.sharedMaterial = SoundEffect.isMute ? off : on;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseDown()
    {
        wasClicked = true;
        Activate();
    }

    void OnMouseUp()
    {
        if (wasClicked)
        {
            wasClicked = false;
            SoundEffect.isMute = !SoundEffect.isMute;
            if (SoundEffect.isMute)
            {
                SoundEffect.Stop();
            }
            else
            {
                SoundEffect.Play(Sound.ButtonClicked);
            }

            // Saved as 1 when muted, the same convention MusicEffect uses for MusicOn.
            PlayerPrefs.SetInt("SoundOn", SoundEffect.isMute ? 1 : 0);
            PlayerPrefs.Save();

            gameObject.renderer.sharedMaterial = SoundEffect.isMute ? off : on;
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

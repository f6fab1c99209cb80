/*
 * Keeps one sound player alive across scenes and plays the short game sounds through its single
 * AudioSource. The Instance getter looks for an object named "SoundEffect" and, if there is none,
 * creates it from the Resources prefab, reads the saved mute flag and marks it to survive scene
 * loads. Play loads the clip named after the Sound value and starts it unless muted.
 */
using UnityEngine;

public enum Sound
{
    BUTTON,
    DROP,
    VICTORY,
    TIE,
    click,
    ButtonClicked,
    gameboardplace2,
    gameboardwinpc,
    gameboardtie
}

public class SoundEffect : MonoBehaviour
{
    public AudioSource _audio;
    static public bool isMute = false;

    static SoundEffect instance;

    static public SoundEffect Instance
    {
        get
        {
            GameObject gameObject = GameObject.Find("SoundEffect");
            if (gameObject == null)
            {
                // Muted when the saved SoundOn value is 1; the default of 0 means not muted.
                isMute = PlayerPrefs.GetInt("SoundOn", 0) == 1;
                gameObject = (GameObject) Instantiate(Resources.Load("SoundEffect"));
                gameObject.name = "SoundEffect";

                instance = gameObject.GetComponent<SoundEffect>();
                instance._audio = gameObject.GetComponent<AudioSource>();
                DontDestroyOnLoad(instance.gameObject);
            }

            return instance;
        }
    }

    public static void Play(Sound sound)
    {
        // Instance comes first, so that the saved mute flag is read before it is tested.
        if (Instance != null && !isMute)
        {
            Instance._audio.clip = (AudioClip)Resources.Load("Audio/" + sound);
            Instance._audio.Play();
        }
    }

    public static void Stop()
    {
        Instance._audio.Stop();
    }
}

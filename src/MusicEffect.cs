/*
 * Keeps one music player alive across scenes and plays looping background tracks through its
 * single AudioSource. The Instance getter looks for an object named "MusicEffect" and, if there is
 * none, creates it from the Resources prefab, reads the saved mute flag and marks it to survive
 * scene loads. Play chooses a coroutine by Music value; the coroutine loads the clip, configures
 * the source, and starts it unless muted.
 */
using UnityEngine;
using System.Collections;

public class MusicEffect : MonoBehaviour
{
    public AudioSource _audio;
    static public bool isMute = false;
    public Music _lastMusic;
    static float timeOfSound;

    static MusicEffect instance;

    static public MusicEffect Instance
    {
        get
        {
            // The lookup goes by object name, so the spawned object must keep the name
            // "MusicEffect". If such an object already exists, the cached instance field is
            // returned as it is and is not set here.
            GameObject gameObject = GameObject.Find("MusicEffect");
            if(gameObject == null)
            {
                // Muted when the saved MusicOn value is 1; the default of 0 means not muted.
                isMute = PlayerPrefs.GetInt("MusicOn", 0) == 1;
                gameObject = (GameObject) Instantiate(Resources.Load("MusicEffect"));
                gameObject.name = "MusicEffect";
                gameObject.transform.localPosition= new Vector3(0,0,0);
               
                instance = gameObject.GetComponent<MusicEffect>();
                instance._audio = gameObject.GetComponent<AudioSource>();
                // Surviving scene loads is what lets the name lookup find the same player in later
                // scenes.
                DontDestroyOnLoad(instance.gameObject);
                
            }
            
            return instance;
        }
    }

    void Awake()
    {
        isMute = PlayerPrefs.GetInt("MusicOn", 0) == 1;
    }

    void Update()
    {
    }

    #region static and public functions
	public static float Play(Music musicName)
    {
        if (Instance !=  null)
	    {
            // Restarts when muted, when nothing is playing, or when a different track is asked
            // for. Asking again for the track that is already playing leaves it running.
            if ( isMute || ! Instance._audio.isPlaying || (Instance._lastMusic != musicName))
            {
                Instance._lastMusic = musicName;
                if ( !isMute )
                {
                    Instance._audio.Stop();
                }

                switch (musicName)
                {
                    case Music.menumusic:
                        Instance.StartCoroutine(Instance.MenuMusic());
                        break;
                    case Music.gamemusic:
                        Instance.StartCoroutine(Instance.GameMusic());
                        break;
                }
            }
        }
        // timeOfSound is only read in this class, so it stays at 0. This returns 0, and the
        // coroutine waits take zero seconds.
        return timeOfSound;
    }

    public static void Stop()
    {
        if (Instance._audio != null)
        {
            Instance._audio.Stop();
        }
    }
    #endregion

    #region Music effect functions
    IEnumerator MenuMusic()
    {
        // The menu track is only loaded when the source is idle. GameMusic below stops the source
        // and replaces its clip unconditionally.
        if (!Instance._audio.isPlaying)
        {
            _audio.clip = (AudioClip)Resources.Load("Audio/menumusic");
            _audio.loop = true;
            _audio.volume = 0.75f;
            _audio.bypassEffects = false;
            // Music volume is not scaled by the global listener volume.
            _audio.ignoreListenerVolume = true;
            _audio.dopplerLevel = 0f;
            _audio.rolloffMode = AudioRolloffMode.Linear;
            _audio.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
            if (!isMute)
            {
                _audio.Play();
            }
            yield return new WaitForSeconds(timeOfSound);
        }
    }
    IEnumerator GameMusic()
    {
        AudioClip clip = (AudioClip)Resources.Load("Audio/gamemusic");
        if (Instance._audio.isPlaying)
        {
            _audio.Stop();
        }
        _audio.clip = clip;
        _audio.loop = true;
        _audio.volume = 0.75f;
        _audio.bypassEffects = false;
        _audio.ignoreListenerVolume = true;
        _audio.dopplerLevel = 0f;
        _audio.rolloffMode = AudioRolloffMode.Linear;
        _audio.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
        if (!isMute)
        {
            _audio.Play();
        }
        yield return new WaitForSeconds(timeOfSound);
    }
    #endregion
}

/*
 * On load, marks GamePlay as started, sets isFree when the version is Free, and requests the menu
 * music, which keeps playing if it is already on.
 */
using UnityEngine;

public class StartMusic : MonoBehaviour 
{
	// Use this for initialization

    void Awake()
    {
        GamePlay.started = true;
        GamePlay.isFree = GamePlay.version == Version.Free;
        MusicEffect.Play(Music.menumusic);
    }
}

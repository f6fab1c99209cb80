/*
 * Music selects MusicEffect.Play's track; none stops the current track without starting another.
 */
using UnityEngine;

public enum Music
{
    none,
    menumusic,
    gamemusic
}

public delegate void LoadingLevelDelegate();

/*
 * Game-wide flags: started is set once the startGame scene has run, version names this build's
 * edition, and isFree tells whether that edition is the free one.
 */
using UnityEngine;

public enum Version
{
    Free,
    ffLite
}

public class GamePlay
{
    public static bool started = false;
    public static bool isFree = false;
    public static Version version = Version.Free;
}

/*
 * Loads the scene that a menu or game button asks for. The static instance is there from the
 * start, so every button can reach it.
 */
using UnityEngine;

public class TransitionManager
{
    public static TransitionManager instance = new TransitionManager();

    /// <summary>
    /// Two callers pass true as the second argument; nothing tells what it should change, so the
    /// scene loads the same way either way.
    /// </summary>
    public void LoadScene(string sceneName, bool withTransition = false)
    {
        Application.LoadLevel(sceneName);
    }
}

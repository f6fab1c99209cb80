/*
 * Sends the player to the startGame scene unless GamePlay.started is set, and turns replay off on
 * Start.
 */
using UnityEngine;

public class AwakeGameStart : MonoBehaviour
{
    void Awake()
    {
        if (!GamePlay.started)
        {
            Application.LoadLevel("startGame");
        }
    }

    void Start()
    {
        FFIARGame.Instance.EnableReplay(false);
    }

    void Update()
    {
    }
}

/*
 * Animates the player markers on a 0.05 s timer. While a game runs, the marker for the current
 * turn spins 10 degrees per tick and every other marker is reset to a fixed pose. After the game
 * ends, the winner's marker spins and its RotateWinner child is shown; on a tie, every marker
 * spins. State is read from FFIARGame when its mode is not NONE, and from FFIARGamePvsP otherwise;
 * in PCvsPC mode the ticks do nothing.
 */
using UnityEngine;

public class RotatePlayers : MonoBehaviour 
{
    /// <summary>
    /// Indexed by FFIARPlayers cast to int, so slot 0 is PC and slot 1 is PlayerOne. Entries may be
    /// null.
    /// </summary>
    public GameObject[] arrayPlayers;

	void Start () 
    {
        for (int i = 0; i < arrayPlayers.Length; i++)
        {
            if (arrayPlayers[i] != null)
            {
                // This resting pose is reapplied to every non-current marker on each tick during
                // play.
                arrayPlayers[i].transform.rotation = new Quaternion(0, 90, 90, 0);
                arrayPlayers[i].transform.Rotate(0, 0, 60);
            }
        }

        // FFIARGame modes other than PCvsPC hide slot 2, which is not null-checked. The PvsP game
        // hides slot 0.
        if (FFIARGame.Instance.currPlayMode != FFIARGameMode.NONE)
        {
            if (FFIARGame.Instance.currPlayMode != FFIARGameMode.PCvsPC)
            {
                arrayPlayers[2].SetActive(false);
            }
        }
        else
        { 
            if(arrayPlayers[0] != null)
            {
                arrayPlayers[0].SetActive(false);
            }
        }
        // Invoked by name, so renaming RotatePlayersTimer silently stops the animation.
        InvokeRepeating("RotatePlayersTimer", 0.05f, 0.05f);     
	}

    void RotatePlayersTimer()
    {
        if (FFIARGame.Instance.currPlayMode != FFIARGameMode.NONE)
        {
            if (FFIARGame.Instance.currPlayMode != FFIARGameMode.PCvsPC)
            {
                FFIARPlayers currTurn = FFIARGame.Instance.currentTurn;
                int num = (int)currTurn;

                if (!FFIARGame.Instance.isGameInProgress)
                {
                    if (!FFIARGame.Instance.IsTie())
                    {
                        // The winner comes from currentState here, but from a winner field in the
                        // PvsP branch.
                        num = (int)FFIARGame.Instance.currentState.winner;
                        // NONE (7) is skipped. Any other winner index must have a marker at that
                        // slot with a RotateWinner child.
                        if (num != (int)FFIARPlayers.NONE)
                        {
                            arrayPlayers[num].transform.Rotate(0, 0, 10);
                            arrayPlayers[num].transform.Find("RotateWinner").gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < arrayPlayers.Length; i++)
                        {
                            if (arrayPlayers[i] != null)
                            {
                                arrayPlayers[i].transform.Rotate(0, 0, 10);
                            }
                        }
                    }
                }
                else
                {
                    // At 10 degrees per 0.05 s tick, the current marker turns 90 degrees from its
                    // resting pose in 9 ticks (0.45 s).
                    if (num != (int)FFIARPlayers.NONE)
                    {
                        arrayPlayers[num].transform.Rotate(0, 0, 10);
                        for (int i = 0; i < arrayPlayers.Length; i++)
                        {
                            if (i != num)
                            {
                                if (arrayPlayers[i] != null)
                                {
                                    arrayPlayers[i].transform.rotation = new Quaternion(0, 90, 90, 0);
                                    arrayPlayers[i].transform.Rotate(0, 0, 60);
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Mirrors the FFIARGame branch above, with no PCvsPC exclusion.
            FFIARPlayers currTurn = FFIARGamePvsP.Instance.currentTurn;
            int num = (int)currTurn;

            if (!FFIARGamePvsP.Instance.isGameInProgress)
            {
                if (!FFIARGamePvsP.Instance.IsTie())
                {
                    num = (int)(FFIARGamePvsP.Instance.winner);
                    if (num != (int)FFIARPlayers.NONE)
                    {
                        arrayPlayers[num].transform.Rotate(0, 0, 10);
                        arrayPlayers[num].transform.Find("RotateWinner").gameObject.SetActive(true);
                    }
                }
                else
                {
                    for (int i = 0; i < arrayPlayers.Length; i++)
                    {
                        if(arrayPlayers[i] != null)
                        {
                            arrayPlayers[i].transform.Rotate(0, 0, 10);
                        }
                       
                    }
                }
            }
            else
            {
                if (num != (int)FFIARPlayers.NONE)
                {
                    arrayPlayers[num].transform.Rotate(0, 0, 10);

                    for (int i = 0; i < arrayPlayers.Length; i++)
                    {
                        if (i != num)
                        {
                            if(arrayPlayers[i] != null)
                            {
                                arrayPlayers[i].transform.rotation = new Quaternion(0, 90, 90, 0);
                                arrayPlayers[i].transform.Rotate(0, 0, 60);
                            }
                           
                        }
                    }
                }
            }
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
	    
	}
}

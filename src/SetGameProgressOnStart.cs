/*
 * At scene start, marks the active game as in progress, zeroes its turn timer and disables replay.
 * For FFIARGame, whose mode is not NONE, it also starts the game music. Otherwise it gives the
 * PvsP game these touch-area offsets and the two rotate buttons' RotatingBoard components.
 */
using UnityEngine;


public class SetGameProgressOnStart : MonoBehaviour 
{
    /// <summary>
    /// Indexed by board number in RotatingBoard.RotateTouchAreas, so it needs one entry per board.
    /// </summary>
    public Vector3[] touchAreaMoveFactors;

	void Start () 
    {
        if (FFIARGame.Instance.currPlayMode != FFIARGameMode.NONE)
        {
            FFIARGame.Instance.turnTimer = 0;
            FFIARGame.Instance.isGameInProgress = true;
            FFIARGame.Instance.EnableReplay(false);

            MusicEffect.Play(Music.gamemusic);
        }
        else
        {
            FFIARGamePvsP.Instance.turnTimer = 0;
            FFIARGamePvsP.Instance.isGameInProgress = true;
            FFIARGamePvsP.Instance.firstGame = true;
            FFIARGamePvsP.Instance.EnableReplay(false);
            FFIARGamePvsP.Instance.touchAreaMoveFactors = this.touchAreaMoveFactors;

            GameObject goRotateLeft = GameObject.Find("btnRotateLeft");
            GameObject goRotateRight = GameObject.Find("btnRotateRight");

            // Both buttons must exist; otherwise the game's rotating-board references stay as they
            // were.
            if (goRotateLeft != null && goRotateRight != null)
            {
                FFIARGamePvsP.Instance.rotatingBoardLeft = goRotateLeft.GetComponent<RotatingBoard>();
                FFIARGamePvsP.Instance.rotatingBoardRight = goRotateRight.GetComponent<RotatingBoard>();
            }
        }
    }
}

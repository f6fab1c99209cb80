/*
 * Rotate-left or rotate-right button for the multi-board stand. A click queues 10 steps. Every
 * 0.04 s a step turns the board and its arrows and marks a move in progress. When the steps run
 * out, the game switches its current board, the affected touch areas are shifted, and moves are
 * allowed again. Left and right buttons differ only in doRotateRight.
 */
using UnityEngine;

public class RotatingBoard : MonoBehaviour
{
    public GameObject gameBoard;
    public bool doRotateRight = true;

    /// <summary>
    /// Steps still to run. In three-player mode, 10 steps × 6° = 60°; in four-player mode, 10 ×
    /// 4.5° = 45°.
    /// </summary>
    private int rotations = 0;
    private bool wasClicked = false;
    /// <summary>
    /// Set while steps run, so the finishing work happens exactly once and clicks are ignored
    /// during the spin.
    /// </summary>
    private bool isRotating = false;

    private float rotateFactor = 1;


    void Start()
    {
        // doRotateRight is read only here, so changing it after Start has no effect on the turn
        // direction.
        rotateFactor = doRotateRight ? 1 : -1;
        InvokeRepeating("RotateBoard", 0.04f, 0.04f);   
    }

    void RotateBoard()
    {
        // In other modes, ticks do nothing and queued steps stay pending.
        if (FFIARGamePvsP.Instance.currPlayMode == FFIARGameMode.ThreePlayers)
        {  
            SetBoardRotation(6.0f);
        }

        if (FFIARGamePvsP.Instance.currPlayMode == FFIARGameMode.FourPlayers)
        {
            SetBoardRotation(4.5f);
        }
      
    }

    void SetBoardRotation(float boardRotation)
    {
        if (rotations > 0)
        {
            FFIARGamePvsP.Instance.isMoveInProgress = true;

            isRotating = true;
            this.gameBoard.transform.Rotate(0, rotateFactor * boardRotation, 0);
            RotateArrows();

            rotations--;
        }
        else if (rotations == 0 && isRotating)
        {
            isRotating = false;
            // Must run before RotateTouchAreas, which reads the updated currentBoard.
            FFIARGamePvsP.Instance.ChangeCurrentBoard(doRotateRight);

            RotateTouchAreas();
            FFIARGamePvsP.Instance.isMoveInProgress = false;
        }
    }
    
    public void StartRotation()
    {
        this.rotations += 10;
    }

    private void RotateArrows()
    {
        // Objects are found by the names "Board", "Arrows" and "TouchAreas", with children named
        // "x_y"; a missing one throws a NullReferenceException.
        GameObject goArrows = GameObject.Find("Board").transform.Find("Arrows").gameObject;
        GameObject goTouchAreas = GameObject.Find("Board").transform.Find("TouchAreas").gameObject;
        for (int y = 0; y < FFIARGamePvsP.Instance.numberOfBoards; y++)
        {
            for (int x = 0; x < FFIARGamePvsP.Instance.boardSizeX; x++)
            {
                Transform arrow = goArrows.transform.Find(x.ToString() + "_" + y.ToString());
                Transform touchArea= goTouchAreas.transform.Find(x.ToString() + "_" + y.ToString());
                SimpleRotation simpleRotationScript = arrow.gameObject.GetComponent<SimpleRotation>();
                // A still arrow turns 18° per step, which is 180° over 10 steps, and its angles
                // are saved on the DropChecker. A spinning arrow is first restored to its saved
                // angles, then turned 12° or 13.5° per step and saved again, so its spin does not
                // leak into the stored base.
                if (simpleRotationScript.rotationSpeed == Vector3.zero)
                {
                    arrow.Rotate(rotateFactor * 18, 0, 0, Space.Self);
                    touchArea.gameObject.GetComponent<DropChecker>().staticEulerAngles = arrow.rotation.eulerAngles;
                    
                }
                else
                {
                    float speedOfObject = FFIARGamePvsP.Instance.currPlayMode == FFIARGameMode.ThreePlayers ? 12.0f : 13.5f;
                    arrow.eulerAngles = touchArea.gameObject.GetComponent<DropChecker>().staticEulerAngles;
                    arrow.Rotate(rotateFactor * speedOfObject, 0, 0, Space.Self);
                    touchArea.gameObject.GetComponent<DropChecker>().staticEulerAngles = arrow.rotation.eulerAngles; 
                }
            }
        }
    }

    private void RotateTouchAreas()
    {
        GameObject goTouchAreas = GameObject.Find("Board").transform.Find("TouchAreas").gameObject;

        float lowerBoard = -1, upperBoard = -1;

        // A fractional board such as 1.5 lies between boards 1 and 2. On a whole board, a right
        // turn takes the board below and itself, and a left turn takes itself and the one above.
        if (FFIARGamePvsP.Instance.currentBoard != Mathf.Ceil(FFIARGamePvsP.Instance.currentBoard))
        {
            lowerBoard = (FFIARGamePvsP.Instance.currentBoard - 0.5f);
            upperBoard = (FFIARGamePvsP.Instance.currentBoard + 0.5f);
        }
        else
        {
            lowerBoard = doRotateRight ? FFIARGamePvsP.Instance.currentBoard - 1 : FFIARGamePvsP.Instance.currentBoard;
            upperBoard = doRotateRight ? FFIARGamePvsP.Instance.currentBoard : FFIARGamePvsP.Instance.currentBoard + 1; 
        }

        // Wraparound. With 4 boards, currentBoard 0 and a right turn, lower becomes -1 and then 3.
        if (lowerBoard < 0)
        {
            lowerBoard = FFIARGamePvsP.Instance.numberOfBoards - 1;
        }
        if (upperBoard == FFIARGamePvsP.Instance.numberOfBoards)
        {
            upperBoard = 0;
        }

        // y is a float so it compares directly with lowerBoard and upperBoard. Whole floats print
        // as "0", "1", which matches the child names.
        for (float y = 0; y < FFIARGamePvsP.Instance.numberOfBoards; y++)
        {
            if (y == lowerBoard || y == upperBoard)
            {
                // The lower board's touch areas move by minus the factor and the upper board's by
                // plus it. The sign flips again when currentBoard is whole.
                Vector3 dirVector = FFIARGamePvsP.Instance.touchAreaMoveFactors[(int)y];
                float multiplier = y == lowerBoard ? -1 : 1;
                dirVector *= multiplier;
                dirVector *= (FFIARGamePvsP.Instance.currentBoard != Mathf.Ceil(FFIARGamePvsP.Instance.currentBoard) ? 1 : -1);

                for (int x = 0; x < FFIARGamePvsP.Instance.boardSizeX; x++)
                {
                    Transform touchArea = goTouchAreas.transform.Find(x.ToString() + "_" + y.ToString());
                    touchArea.localPosition += dirVector;
                }
            }
        }
    }

    void OnMouseDown()
    {
        wasClicked = true;
    }

    void OnMouseUp()
    {
        // Clicks during a spin are ignored. A spin still starts when no game is in progress, just
        // without the click sound.
        if (wasClicked && !(isRotating))
        {
            wasClicked = false;
            if (FFIARGamePvsP.Instance.isGameInProgress)
            {
                SoundEffect.Play(Sound.ButtonClicked);
            }

            this.StartRotation();

        }
    }

    void OnMouseExit()
    {
        wasClicked = false;
    }
}

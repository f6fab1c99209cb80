/*
 * Turns a click on a column collider into a move in whichever game is running: the single-board
 * FFIARGame or the multi-board FFIARGamePvsP. Each click drops the piece, plays the drop sound,
 * then checks for a win or a tie. On a win it ends the game, enables replay and hides every arrow
 * except the one just used, and in a multi-board game it may start a board rotation. After any
 * attempt canMakeMove is cleared, so no further click is taken until it is set again.
 */
using UnityEngine;

public class DropChecker : MonoBehaviour
{
	public int columnNumber;
	public int boardNumber;
	public Transform spawnTransform;
	public Vector3 staticEulerAngles;
	public Transform arrowTransform;

	private bool wasClicked;

	void Start()
	{
		// Caches the arrow's starting world rotation, which GetStaticEulerAngles returns later.
		this.staticEulerAngles = arrowTransform.rotation.eulerAngles;
	}

	void OnMouseUp()
	{
		int row = 0;
		if(FFIARGame.Instance.isGameInProgress)
		{
			FFIARPlayers color = FFIARGame.Instance.currentTurn;
			// The click does nothing on a DRAW turn, while a move is still running, or while
			// canMakeMove is false.
			if(color != FFIARPlayers.DRAW && !FFIARGame.Instance.isMoveInProgress && FFIARGame.Instance.canMakeMove)
			{
				FFIARGame.Instance.isMoveInProgress = true;

				if(FFIARGame.Instance.MakeMove(color, columnNumber, out row))
				{
					SoundEffect.Play(Sound.DROP);
					FFIARGame.Instance.AfterMove(color, columnNumber, row);						
				}
				FFIARGame.Instance.isMoveInProgress = false;
				// The win and tie checks run whether or not the drop succeeded.
				if(FFIARGame.Instance.IsWinner(color))
				{
					Debug.Log(color.ToString().ToUpper() + " WON");				
					FFIARGame.Instance.EndGame(true);
					FFIARGame.Instance.EnableReplay (true);
					SoundEffect.Play(Sound.VICTORY);

					GameObject arrows = GameObject.Find("Board").transform.Find("Arrows").gameObject;
					for(int indexPointerX = 0; indexPointerX < FFIARGame.Instance.boardSizeX; indexPointerX++)
					{
						if(indexPointerX == columnNumber)
						{
							continue;
						}
						// Arrow objects are named "column_board"; the single-board game always
						// uses board 0, e.g. "3_0".
						GameObject pointer = arrows.transform.Find(indexPointerX.ToString() + "_0").gameObject;
						pointer.renderer.enabled = false;
					}
				}
				else if(FFIARGame.Instance.IsTie())
				{
					FFIARGame.Instance.EndGame(false);
					FFIARGame.Instance.EnableReplay (true);
					SoundEffect.Play(Sound.TIE);
				}
				FFIARGame.Instance.canMakeMove = false;
			}
		}
		else if(FFIARGamePvsP.Instance.isGameInProgress)
		{
			FFIARPlayers color = FFIARGamePvsP.Instance.currentTurn;

			if( !FFIARGamePvsP.Instance.isMoveInProgress && FFIARGamePvsP.Instance.canMakeMove && CheckBoard ())
			{
				FFIARGamePvsP.Instance.isMoveInProgress = true;

				if(FFIARGamePvsP.Instance.MakeMove(color, columnNumber, boardNumber, out row))
				{
					SoundEffect.Play(Sound.DROP);
					FFIARGamePvsP.Instance.AfterMove(color, columnNumber, row, boardNumber);						
				}
				FFIARGamePvsP.Instance.isMoveInProgress = false;
				if(FFIARGamePvsP.Instance.IsWinner(color))
				{
					Debug.Log(color.ToString().ToUpper() + " WON");
					SoundEffect.Play(Sound.VICTORY);
					FFIARGamePvsP.Instance.EndGame(true);
					FFIARGamePvsP.Instance.EnableReplay (true);

					GameObject arrows = GameObject.Find("Board").transform.Find("Arrows").gameObject;
					for(int boardNo = 0; boardNo < FFIARGamePvsP.Instance.numberOfBoards; boardNo++)
					{
						for(int indexPointerX = 0; indexPointerX < FFIARGamePvsP.Instance.boardSizeX; indexPointerX++)
						{
							if(indexPointerX == columnNumber && boardNo == boardNumber)
							{
								continue;
							}
							GameObject pointer = arrows.transform.Find(indexPointerX.ToString() + "_" + boardNo.ToString()).gameObject;
							pointer.renderer.enabled = false;
						}
					}
                    // Rotation happens only outside TwoPlayers mode, when the two winning boards
                    // differ and currentBoard is a whole number; a win on winningBoards.y turns
                    // the left board and a win on winningBoards.x turns the right one.
                    if (FFIARGamePvsP.Instance.currPlayMode != FFIARGameMode.TwoPlayers &&
                        FFIARGamePvsP.Instance.winningBoards.x != FFIARGamePvsP.Instance.winningBoards.y &&
                        FFIARGamePvsP.Instance.currentBoard == Mathf.Ceil(FFIARGamePvsP.Instance.currentBoard))
                    {
                        if (boardNumber == FFIARGamePvsP.Instance.winningBoards.y)
                        {
                            FFIARGamePvsP.Instance.rotatingBoardLeft.StartRotation();
                        }
                        else if (boardNumber == FFIARGamePvsP.Instance.winningBoards.x)
                        {
                            FFIARGamePvsP.Instance.rotatingBoardRight.StartRotation();
                        }
                    }
				}
				else if(FFIARGamePvsP.Instance.IsTie())
				{
					FFIARGamePvsP.Instance.EndGame(false);
					SoundEffect.Play(Sound.TIE);
					FFIARGamePvsP.Instance.EnableReplay(true);
				}
				FFIARGamePvsP.Instance.canMakeMove = false;
			}
		}
	}

	public Vector3 GetStaticEulerAngles()
	{
		return this.staticEulerAngles;
	}
	
	/// <summary>
	/// Only allows to play on the current board or adjacent boards.
	/// </summary>
	/// <returns><c>true</c> if this instance can move on board the specified boardNo; otherwise, <c>false</c>.</returns>
	private bool CheckBoard()
    {
        // currentBoard moves in half steps: a whole value allows only that board and a half value
        // allows its two neighbours, e.g. 1.5 allows boards 1 and 2; with 3 boards, 2.5 wraps
        // round to allow boards 2 and 0.
        if (FFIARGamePvsP.Instance.currentBoard == boardNumber ||
            FFIARGamePvsP.Instance.currentBoard + 0.5f == boardNumber ||
            FFIARGamePvsP.Instance.currentBoard - 0.5f == boardNumber ||
            (FFIARGamePvsP.Instance.currentBoard == FFIARGamePvsP.Instance.numberOfBoards - 0.5f && boardNumber == 0))
        {
            return true;
        }
		return false;
	}
}

/*
 * Runs the rules of the local two-to-four player game as a singleton that survives scene loads.
 * NewGame sizes and clears one cell array per board. MakeMove checks the column, DropPiece fills
 * that column's lowest empty cell and advances the turn, and AfterMove spawns the matching 3D
 * checker and resets the column arrows. IsWinner scans every board for runs, including runs that
 * wrap from one board's last column onto the next board's first, and records the winning cells in
 * the shared static positions array. EndGame(true) then finds the spawned checkers whose names
 * match those cells, highlights them and, after delays, freezes their physics and spins them.
 */
using UnityEngine;
using System.Collections.Generic;

public class FFIARGamePvsP : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake. Any later component of this type destroys itself, so Instance always
	/// returns the first one.
	/// </summary>
	private static FFIARGamePvsP instance;
	public FFIARGameMode currPlayMode = FFIARGameMode.TwoPlayers;
	public FFIARPlayers currentTurn = FFIARPlayers.PlayerOne;
	
	public int numberOfBoards;
	public int boardSizeX;
	public int boardSizeY;
	public int numberOfPiecesToConnect;
	
	/// <summary>
	/// Delay in seconds, counted in Update, before canMakeMove turns true again after it has been
	/// set false.
	/// </summary>
	public float timeBetweenTurns;
	[System.NonSerialized]public float turnTimer;

	/// <summary>
	/// Cells per board, boardSizeX * boardSizeY. For example, 7 columns by 6 rows gives 42.
	/// </summary>
	[System.NonSerialized]public int totalSize;
	[System.NonSerialized]public FFIARGameState currentState;
	
	public bool isGameInProgress;
	[System.NonSerialized]public bool isMoveInProgress;
	[System.NonSerialized]public bool canMakeMove;
	[System.NonSerialized]public FFIARPlayers winner;

	/// <summary>
	/// First index is the board. The second is column * boardSizeY + row, so each column occupies
	/// boardSizeY consecutive cells and row 0 is the first cell searched when dropping. A cell
	/// holds (int)player, or (int)FFIARPlayers.NONE when empty.
	/// </summary>
	[System.NonSerialized]public int[,] boards;

	/// <summary>
	/// Moves in steps of 0.5 and stays within 0 to numberOfBoards - 0.5.
	/// </summary>
	[System.NonSerialized]public float currentBoard;
	/// <summary>
	/// Counts successful drops since NewGame. IsTie compares it with the total cell count.
	/// </summary>
	[System.NonSerialized]public int numberOfPieces;
	
	/// <summary>
	/// Checker prefabs indexed by (int)FFIARPlayers, which is why AfterMove can instantiate
	/// checkers[(int)player].
	/// </summary>
	[System.NonSerialized]public GameObject[] checkers;
	[System.NonSerialized]public GameObject[] effects;
	private int lastCheckerEffect;
	/// <summary>
	/// Queued by AddDropEffect, oldest first, so that ShowCheckerEffect, which runs later through
	/// Invoke and takes no arguments, knows which checker to decorate.
	/// </summary>
	private Queue<GameObject> pendingCheckers = new Queue<GameObject>();
	private Queue<string> pendingCheckerNames = new Queue<string>();
	private GameObject lastChecker;
	private string lastCheckerName;

	/// <summary>
	/// Winning cells as (row, column, board). IsWinner writes it through the out parameter of
	/// GetWinningConnections, and ShowWinningCheckers matches it against checker names.
	/// </summary>
	private static Vector3[] positions;
	/// <summary>
	/// Read every 0.03 s by SpinCheckers. Update clears it while a game is in progress and moves
	/// are locked, and StartSpinningCheckers sets it.
	/// </summary>
	private bool spinCheckers;
	private GameObject winChecker1;
	private GameObject winChecker2;
	private GameObject winChecker3;
	private GameObject winChecker4;
	/// <summary>
	/// Holds (a, a) while board a is being scanned, and (a, next board) whenever a checked run
	/// crosses onto the following board.
	/// </summary>
	[System.NonSerialized]public Vector2 winningBoards;
	
	[System.NonSerialized]public RotatingBoard rotatingBoardLeft;
	[System.NonSerialized]public RotatingBoard rotatingBoardRight;
	[System.NonSerialized]public Vector3[] touchAreaMoveFactors;
	
	[System.NonSerialized]public bool firstGame = true;
	
	/// <summary>
	/// Keeps a single instance. A duplicate removes only this component and returns before the
	/// repeating spin timer is started, so the timer runs once.
	/// </summary>
	void Awake() {
		if (instance!= null && instance!=this){
			Destroy(this);
			return;
		}
		
		instance = this;
		DontDestroyOnLoad(this);
		
		// Runs SpinCheckers every 0.03 s for the object's lifetime. At 3 degrees per call that is
		// about 100 degrees per second.
		InvokeRepeating("SpinCheckers", 0.03f, 0.03f);	
	}
	
	// Use this for initialization
	void Start () {
		// Seven slots are allocated, and only the four player indices are filled.
		checkers = new GameObject[7];
		checkers[(int)FFIARPlayers.PlayerOne] = (Resources.Load("Checkers/SpringChecker") as GameObject);
		checkers[(int)FFIARPlayers.PlayerTwo] = (Resources.Load("Checkers/SummerChecker") as GameObject);
		checkers[(int)FFIARPlayers.PlayerThree] = (Resources.Load("Checkers/AutumnChecker") as GameObject);
		checkers[(int)FFIARPlayers.PlayerFour] = (Resources.Load("Checkers/WinterChecker") as GameObject);
		
		// Indices 0 to 3 are the per-season drop effects used by ShowCheckerEffect. Index 0 is the
		// summer effect, not the spring one.
		effects = new GameObject[6];
		effects[0] = (Resources.Load("Effects/SummerEffect") as GameObject);
		effects[1] = (Resources.Load("Effects/SpringEffect") as GameObject);
		effects[2] = (Resources.Load("Effects/AutumnEffect") as GameObject);
		effects[3] = (Resources.Load("Effects/WinterEffect") as GameObject);
		effects[4] = (Resources.Load("Effects/GameOverEffect") as GameObject);
		effects[5] = (Resources.Load("Effects/WinningPieceEffect") as GameObject);
	}
	
	// Update is called once per frame
	void Update () {
		// Only counts while a game is in progress. NewGame leaves isGameInProgress unchanged.
		if(isGameInProgress) {
			if(!canMakeMove){
				spinCheckers = false;		
				turnTimer += Time.deltaTime;
				
				if(turnTimer >= timeBetweenTurns) {
					turnTimer = 0.0f;
					canMakeMove = true;				
				}
			}
		}
	}
	
	public static FFIARGamePvsP Instance {
		get {
			return instance;
		}
	}
	
	// Called repeatedly to spin the winning checkers
	private void SpinCheckers () {
		if(spinCheckers && winChecker4 != null) {
			winChecker1.gameObject.transform.Rotate(0.0f, 3.0f, 0.0f);
			winChecker2.gameObject.transform.Rotate(0.0f, 3.0f, 0.0f);
			winChecker3.gameObject.transform.Rotate(0.0f, 3.0f, 0.0f);
			winChecker4.gameObject.transform.Rotate(0.0f, 3.0f, 0.0f);
		}
	}
	
	//-----------------
	// Methods
	//-----------------
	
	/**
	 * NewGame
	 * starts a new game
	 * @see FFIARGameMode
	 * @see FFIARGameState
	 * @see FFIARPlayers
	 * @param width : Width of the game board
	 * @param height : Height of the game board
	 * @param numBoards: Number of boards to be played by player
	 * @param piecesToConnect : Pieces to connect to win the game
	 */
	public void NewGame (int width, int height, int numBoards, int piecesToConnect) {
		// Puts the FFIARGame singleton's mode to NONE while this class runs the match.
		FFIARGame.Instance.currPlayMode = FFIARGameMode.NONE;
		numberOfPiecesToConnect = piecesToConnect;
		boardSizeX = width;
		boardSizeY = height;
		numberOfBoards = numBoards;
		spinCheckers = false;
		
		winner = FFIARPlayers.NONE;
		
		// Sized to the run length so that each winning cell has a slot.
		positions = new Vector3[numberOfPiecesToConnect];
		
		numberOfPieces = 0;
		currentBoard = 0.0f;
		
		totalSize = boardSizeX * boardSizeY;
		boards = new int[numberOfBoards, totalSize];

		//NONE marks an empty slot
		for(int i = 0; i < numberOfBoards; i++) {
			for(int j = 0; j < totalSize; j++) {
				boards[i, j] = (int)FFIARPlayers.NONE;
			}
		}

		// Music starts only on the first NewGame after load, because firstGame is cleared below
		// and nothing in this class sets it back.
		if(firstGame) {
			MusicEffect.Play(Music.gamemusic);
		}
		
		// With turnTimer already at timeBetweenTurns, the next Update during a game reaches the
		// limit at once, so the first move is allowed without waiting.
		canMakeMove = false;
		turnTimer = timeBetweenTurns;
		isMoveInProgress = false;
		firstGame = false;
	}
	
	
	
	/**
	 * MakeMove
	 * This function will place a piece on the grid of the player
	 * based on the column they pass in.
	 * @see FFIARGameMode
	 * @see FFIARGameState
	 * @see FFIARPlayers
	 * @param player : the player making the current move
	 * @param column : the selected column to drop the piece in
	 * @param boardNumber : the board number the player is selected to drop the piece in
	 * @param out row : the row the piece will drop to
	 */
	public bool MakeMove(FFIARPlayers player, int column, int boardNumber, out int row) {
		
        // Row stays 0 when the column is out of range or full, so callers must check the return
        // value before using it.
        row = 0;
        
        if(column >= boardSizeX || column < 0) {
            return false;
        }
        
        // DropPiece writes the board and changes the turn, so a true result means the turn has
        // already passed to the next player.
        int droppedRow = DropPiece(player, column, boardNumber, true);        
        if(row >= 0 && droppedRow >= 0) row = droppedRow;        
        
		return droppedRow >= 0;
	}
	
	public void AfterMove(FFIARPlayers player, int selectedColumn, int selectedRow, int boardNumber) {
		// Every object is found by path and by the child name "column_board". Any missing object
		// throws, the catch only logs it, and the remaining steps are skipped.
		try{
			//Get arrows
			GameObject arrows = GameObject.Find("Board").transform.Find("Arrows").gameObject;
			
			//Get touchArea..used for spawn Transform
			GameObject touchAreas = GameObject.Find("Board").transform.Find("TouchAreas").gameObject;
		
			GameObject arrow = arrows.transform.Find(selectedColumn.ToString() + "_" + boardNumber.ToString()).gameObject;
			GameObject touch = touchAreas.transform.Find(selectedColumn.ToString() + "_" + boardNumber.ToString()).gameObject;			
			Transform spawnTransform = touch.GetComponent<DropChecker>().spawnTransform;
			SimpleRotation dropRotation = arrow.GetComponent<SimpleRotation>();
				
			// Spawns at the touch area's spawn transform, and physics is left to move the checker
			// into place.
			GameObject instChecker = (GameObject)Instantiate(checkers[(int)player], spawnTransform.position, spawnTransform.rotation);
			// Called before the rename so that the stored name still starts with the prefab name
			// that ShowCheckerEffect splits on '('.
			AddDropEffect((int)player, instChecker, instChecker.name);
			
			instChecker.transform.parent = GameObject.Find("Board").transform.Find("Checkers");
			
			// Encodes the cell as X_row/Y_column/Board_n so that ShowWinningCheckers can parse it
			// back. For row 2, column 5 on board 1 the name begins "X_2/Y_5/Board_1/".
			instChecker.name = ("X_" + selectedRow.ToString()) 
								+ ("/Y_" + selectedColumn.ToString()) 
								+ ("/Board_" + boardNumber.ToString())
								+ ("/" + instChecker.name);
			
			//Reset arrows to their static rotation after dropping
			for(int n = 0; n < numberOfBoards; n++) {
				for(int w = 0; w < boardSizeX; w++) {
					Transform boardCount = arrows.transform.Find(w.ToString() + "_" + n.ToString());
					Transform touchBoardCount = touchAreas.transform.Find(w.ToString() + "_" + n.ToString());
										
					if(boardCount != null) {
						GameObject newArrow = boardCount.gameObject;
						newArrow.transform.eulerAngles = touchBoardCount.gameObject.GetComponent<DropChecker>().staticEulerAngles;
						newArrow.GetComponent<SimpleRotation>().rotationSpeed = Vector3.zero;
					}
				}
			}
			
			// The arrow's current angle becomes the stored rest angle for that column, and the
			// arrow then keeps spinning at 180 degrees per second on x until the next move resets
			// it.
			touch.GetComponent<DropChecker>().staticEulerAngles = arrow.transform.rotation.eulerAngles;
			dropRotation.rotationSpeed = new Vector3(180.0f,0.0f,0.0f);				
		}							
		catch {
			Debug.Log("Error on AfterMove");
		}
	}
	
	
	/**
	 * DropPiece
	 * This is the function that searches the board array
	 * to see if there is space for the player to place a piece.
	 * If there is no room then it will return -1 and not place the piece.
	 * @see FFIARGameMode
	 * @see FFIARGameState
	 * @see FFIARPlayers
	 * @param player : the player who is attempting to place the piece on the grid
	 * @param column : the column the player is trying to drop to
	 * @param board : the board in 3D mode that the player has selected
	 */
	public int DropPiece(FFIARPlayers player, int column, int board, bool doChangeTurn) {
		// Scans upward from row 0 for the first empty cell. With 6 rows, if cells 12 and 13 of
		// column 2 are filled, cell 14 is empty and row 2 is returned.
		int row = 0;

		do {
			if(boards[board, column * boardSizeY + row] == (int)FFIARPlayers.NONE) {
				break;
			}
			row++;
		} while(row < boardSizeY);

		// If the loop ran past the last row, the column is full. The board, the piece count and
		// the turn then stay unchanged.
		if(row == boardSizeY) {
			return -1;// No room. This column is not available.
		}

		boards[board, column * boardSizeY + row] = (int)player;
		// Counts only successful drops, which is what IsTie relies on.
		numberOfPieces++;
		
		ChangeTurn();
		
		return row;
	}	
	
	
	/// <summary>
	/// The effect appears 1.25 s after the drop, giving the checker time to land; checkers dropped
	/// closer together each wait in the queue for their own.
	/// </summary>
	public void AddDropEffect(int checkerEffect, GameObject checker, string checkerName) {
		lastCheckerEffect = checkerEffect;
		pendingCheckers.Enqueue(checker);
		pendingCheckerNames.Enqueue(checkerName);
		Invoke("ShowCheckerEffect", 1.25f);
	}
	
	public void ShowCheckerEffect() {
		lastChecker = pendingCheckers.Dequeue();
		lastCheckerName = pendingCheckerNames.Dequeue();
		// Instantiated objects are named like "SpringChecker(Clone)", so the text before '(' is
		// the prefab name. A name that matches none of the four branches adds no effect.
		string checkerName = lastCheckerName.Split('(')[0];
		
		if(effects != null && lastChecker != null && checkerName != null) {
			if(checkerName == "SummerChecker") {
				GameObject effect =	(GameObject)Instantiate(effects[0], 
				lastChecker.transform.position, lastChecker.transform.rotation);
				effect.transform.parent = lastChecker.transform;
			}
			else if(checkerName == "SpringChecker") {
				GameObject effect = (GameObject)Instantiate(effects[1], 
				lastChecker.transform.position + new Vector3(0.0f,0.0f,0.15f), lastChecker.transform.rotation);
				effect.transform.parent = lastChecker.transform;
			}
			else if(checkerName == "AutumnChecker") {
				GameObject effect = (GameObject)Instantiate(effects[2], 
				lastChecker.transform.position + new Vector3(0.0f,0.0f,0.2f), lastChecker.transform.rotation);
				effect.transform.parent = lastChecker.transform;
			}
			else if(checkerName == "WinterChecker") {
				GameObject effect = (GameObject)Instantiate(effects[3], 
				lastChecker.transform.position + new Vector3(-0.045f,0.02f,0.2f), lastChecker.transform.rotation);
				effect.transform.parent = lastChecker.transform;
			}
			
		}
	}
	
	/**
	 * endGame
	 * This function resets the game board
	 * @see FFIARGameMode
	 * @see FFIARGameState
	 * @see FFIARPlayers
	 */
	public void EndGame(bool showCheckers) {
		// The winning checkers are marked before the boards are cleared. Matching uses only the
		// positions array and the checker names, so clearing does not affect it.
		if(showCheckers) {
			ShowWinningCheckers();		
		}
		
		// Every cell goes back to the empty marker NONE. numberOfPieces and winner are only reset
		// by NewGame.
		for(int i = 0; i < numberOfBoards; i++) {
			for(int j = 0; j < totalSize; j++) {
				boards[i, j] = (int)FFIARPlayers.NONE;
			}
		}
		
		
		isGameInProgress = false;
	}
	
	public void ShowWinningCheckers() {
		//Play effect of winning pieces
		GameObject checkers = GameObject.Find("Board").transform.Find("Checkers").gameObject;
		int i = 0;
		
		// Every child of Board/Checkers must carry the name pattern set in AfterMove, because
		// otherwise the split or the float.Parse fails.
		for(int a = 0; a < checkers.transform.childCount; a++) {
			GameObject checker = checkers.transform.GetChild(a).gameObject;
			
			//Split the name on its separators so that coordinates
			//with two digits are read as a whole
			string checkerName = (checker.name);
			string[] name = checkerName.Split('/');
			float x = float.Parse(name[0].Split('_')[1]);
			float y = float.Parse(name[1].Split('_')[1]);
			float z = float.Parse(name[2].Split('_')[1]);

			foreach(Vector3 position in positions) {
				if(position.x == x && position.y == y && position.z == z) {
					
					//We have found the the winning piece so show the winning effect
					GameObject winningEffect = checker.transform.Find("WinningPieceEffect").gameObject;
					winningEffect.SetActive(true);
					
					// Only the first four matches are kept for spinning. SpinCheckers also needs
					// winChecker4, so with fewer than four matches nothing spins.
					switch(i) {
						case 0:
							winChecker1 = checker;
							break;
						case 1:
							winChecker2 = checker;
							break;
						case 2:
							winChecker3 = checker;
							break;
						case 3:
							winChecker4 = checker;
							break;
							
					}
					
					++i;
				}
			}
		}
		
		// Spinning starts 1.5 s after the highlight.
		Invoke("StartSpinningCheckers", 1.50f);
	}
	
	private void StartSpinningCheckers() {
		//spin winning pieces
		GameObject checkers = GameObject.Find("Board").transform.Find("Checkers").gameObject;
		
		for(int a = 0; a < checkers.transform.childCount; a++) {
			GameObject checker = checkers.transform.GetChild(a).gameObject;
			// Making every checker kinematic stops physics from acting on them while SpinCheckers
			// rotates their transforms.
			checker.rigidbody.Sleep();
			checker.rigidbody.isKinematic = true;
		}
		
		// Update will not clear this again, because EndGame has already set isGameInProgress to
		// false.
		spinCheckers = true;			
	}
	
	public void ChangeCurrentBoard(bool rotateRight) {
	
		if(rotateRight) {
			// Each half step is one rotation stop. With 3 boards the values run 0, 0.5, ..., 2.5.
			currentBoard += 0.5f;
		}
		else {
			currentBoard -= 0.5f;
		}
		
		// Wraps at both ends. Going left from 0 gives -0.5, which becomes 2.5 with 3 boards, and
		// going right from 2.5 gives 3.0, which becomes 0.
		if(currentBoard < 0.0f) {
			currentBoard = numberOfBoards - 0.5f;
		}
		else if(currentBoard > numberOfBoards - 0.5f) {
			currentBoard = 0.0f;
		}
		
		Debug.Log("Current Board: " + currentBoard);
	}
	
	/**
	 * isWinner
	 * Function that checks for the winner by checking the 2D array
	 * for the end connection condition.
	 * @see FFIARGameMode
	 * @see FFIARGameState
	 * @see FFIARPlayers
	 * @see GetWinningConnections
	 * @param player : Player to test that is possibly the winner
	 */
	public bool IsWinner(FFIARPlayers player) {
		// Passes the static field as the out argument, so every call replaces positions, whether
		// it finds a win or not.
		return GetWinningConnections(out positions, player);
	}

	/**
	 * isTie
	 * Check if the game is on a "tie" condition
	 * @see FFIARGameMode
	 * @see FFIARGameState
	 * @see FFIARPlayers
	 * @see GetWinningConnections
	 */	
	public bool IsTie() {
		// A full grid with no winner. One 7 x 6 board is full at 42 pieces, and three 4 x 6 boards
		// at 72.
		return (numberOfPieces == boardSizeX * boardSizeY * numberOfBoards) && (winner == FFIARPlayers.NONE);
	}
	
	public bool GetWinningConnections(out Vector3[] positions, FFIARPlayers player) {
		
		bool gameOver = false;
		// A fresh array, so cells left over from an earlier call never carry into this one.
		positions = new Vector3[numberOfPiecesToConnect];
		
		//Vertical
		for(int a = 0; a < numberOfBoards; a++) {	

			// This pass walks up each column on a single board, cells i * boardSizeY + j to + j +
			// N - 1. It never wraps to another board.
			winningBoards = new Vector2(a,a);
			for(int i = 0; i < boardSizeX; i++) {
				// The last start row keeps the run inside the column. With 6 rows and N = 4, j
				// runs from 0 to 2.
				for(int j = 0; j < boardSizeY - numberOfPiecesToConnect + 1; j++) {
					int playerCount = 0;
				
					for(int k = 0; k < numberOfPiecesToConnect; k++) {
						if(boards[a, i * boardSizeY + j + k] == (int)player) {
							++playerCount;
						}
						else {
							break;
						}
					}

					if(playerCount == numberOfPiecesToConnect) {
						gameOver = true;
						
						// Stored as (row, column, board) to match the checker names.
						for(int z = 0; z < positions.Length; z++)
							positions[z] = new Vector3(j + z, i, a);
						
						break;
					}
				}
				
				if(gameOver) {
					break;
				}
			}
			if(gameOver) {
				break;
			}
		}

		//Across the columns, wrapping onto the next board
		if(!gameOver) {
			// Follows a row across columns. Where it runs past the last column, the run continues
			// on the next board, and the last board wraps to board 0.
			for(int a = 0; a < numberOfBoards; a++) {	
				winningBoards = new Vector2(a,a);
				int newBoard = a;
				
				for(int j = 0; j < boardSizeY; j++) {
					for(int i = 0; i < boardSizeX; i++) {
						int nextX = i;
						int playerCount = 0;
						for(int k = 0; k < numberOfPiecesToConnect; k++) {
							// With 4 columns and 3 boards, a run starting at i = 2 on board 2
							// checks columns 2 and 3 there, then columns 0 and 1 on board 0. With
							// a single board the run stops short of N and so cannot win.
							if(i + k > boardSizeX - 1) {
								if(numberOfBoards > 1) {
									newBoard = a + 1;
									if(newBoard == numberOfBoards) {
										newBoard = 0;
									}

									winningBoards = new Vector2(a,newBoard);
									nextX = i + k - boardSizeX;
								}
								else {
									break; //do nothing since we hit the right side of the board
								}
							}
							else {
								newBoard = a;
								nextX = i + k;
							}
							
							if(boards[newBoard, nextX * boardSizeY + j] == (int)player) {						

								positions[playerCount] = new Vector3(j, nextX, newBoard);
								
								++playerCount;
							}
							else {
								break;
							}
						}
						
						if(playerCount == numberOfPiecesToConnect) {
							gameOver = true;
							break;
						}
						else {
							// Partial runs have already written cells, so the array is replaced to
							// keep them out of a later win.
							positions = new Vector3[numberOfPiecesToConnect];
						}
					}
					if(gameOver) {
						break;
					}
				}
				
				if(gameOver) {
					break;
				}
			}
		}
	
		//Diagonal Top left to bottom right
		if(!gameOver) {	
			for(int a = 0; a < numberOfBoards; a++) {
				winningBoards = new Vector2(a,a);
				int newBoard = a;
			
				for(int i = 0; i < boardSizeX; i++) {
					// The start row is capped so that j + k never passes the top row.
					for(int j = 0; j <= boardSizeY - numberOfPiecesToConnect; j++) {
						int nextX = i;
						int playerCount = 0;
						for(int k = 0; k < numberOfPiecesToConnect; k++) {
							if(i + k > boardSizeX - 1) {
								if(numberOfBoards > 1) {
									newBoard = a + 1;
									if(newBoard == numberOfBoards) {
										newBoard = 0;
									}

									winningBoards = new Vector2(a,newBoard);
									nextX = i + k - boardSizeX;
								}
								else {
									break; //do nothing since we hit the right side of the board
								}
							}
							else {
								newBoard = a;
								nextX = i + k;
							}
						
							// The row rises one step per column, and the column step can cross
							// boards just as in the row pass.
							int nextY = j + k;
					
							if(boards[newBoard, nextX * boardSizeY + nextY] == (int)player) {									
								positions[playerCount] = new Vector3(nextY, nextX, newBoard); 
								++playerCount;
							}
							else {
								break;
							}
						}
					
						if(playerCount == numberOfPiecesToConnect) {
							gameOver = true;
							break;
						}
						else {
							positions = new Vector3[numberOfPiecesToConnect];
						}
					}
				
					if(gameOver) {
						break;
					}
				}
				
				if(gameOver) {
					break;
				}
			}
		}
		
		//Diagonal Top right to bottom left
		if(!gameOver) {	
			for(int a = 0; a < numberOfBoards; a++) {
				winningBoards = new Vector2(a,a);
				int newBoard = a;
			
				for(int i = 0; i < boardSizeX; i++) {
					// Starts high enough that j - k never drops below row 0. With 6 rows and N =
					// 4, j runs from 5 down to 3.
					for(int j = boardSizeY - 1; j >= numberOfPiecesToConnect - 1; j--) {
						int nextX = i;
						int playerCount = 0;
						for(int k = 0; k < numberOfPiecesToConnect; k++) {
							if(i + k > boardSizeX - 1) {
								if(numberOfBoards > 1) {
									newBoard = a + 1;
									if(newBoard == numberOfBoards) {
										newBoard = 0;
									}

									winningBoards = new Vector2(a,newBoard);
									nextX = i + k - boardSizeX;
								}
								else {
									break; //do nothing since we hit the right side of the board
								}
							}
							else {
								newBoard = a;
								nextX = i + k;
							}
							
							// The row falls one step per column while the column advances,
							// possibly onto the next board.
							int nextY = j - k;
							if(boards[newBoard, nextX * boardSizeY + nextY] == (int)player) {
								positions[playerCount] = new Vector3(nextY, nextX, newBoard);
								++playerCount;
							}
							else {
								break;
							}
						}
						
						if(playerCount == numberOfPiecesToConnect) {
							gameOver = true;
							break;
						}
						else {
							positions = new Vector3[numberOfPiecesToConnect];
						}
					}
					
					if(gameOver) {
						break;
					}
				}
				if(gameOver) {
					break;
				}
			}
		}
		
		// winner stays NONE on a miss. It is only reset by NewGame.
		if(gameOver) {
			winner = player;
		}

		return gameOver;
	}
	
	/**
	 * reset
	 * ends the game in progress, if any, and clears the boards
	 */
	public void Reset() {
		if(isGameInProgress) {
			EndGame(false);
		}
	}
	
	/**
	 * changeTurn
	 * This function will check the current player and then set the other player
	 * to the current turn
	 */
	public void ChangeTurn() {
		// Cycles through as many players as the mode has: P1 → P2 → P1 in TwoPlayers, P1 → P2 → P3
		// → P1 in ThreePlayers, and all four otherwise.
		switch(currentTurn) {
			case FFIARPlayers.PlayerOne:
				currentTurn = FFIARPlayers.PlayerTwo;
				break;
			case FFIARPlayers.PlayerTwo:
				currentTurn = (currPlayMode == FFIARGameMode.TwoPlayers ? FFIARPlayers.PlayerOne : FFIARPlayers.PlayerThree);
				break;
			case FFIARPlayers.PlayerThree:
				currentTurn = (currPlayMode == FFIARGameMode.ThreePlayers ? FFIARPlayers.PlayerOne : FFIARPlayers.PlayerFour);
				break;
			case FFIARPlayers.PlayerFour:
				currentTurn = FFIARPlayers.PlayerOne;
				break;
		}		
		Debug.Log("Current player: " + currentTurn);
	}
	
	
	/**
	 * EnableReplay
	 * Hides buttons before game over
	 * Shows Buttons to show Replay and back to menu
	 **/	
	public void EnableReplay(bool enable) {
		//Buttons game buttons on left before game end
		GameObject leftMenu = GameObject.Find("btnLeftMainMenuReturn");
		GameObject leftMusic = GameObject.Find("btnLeftMusicBtn");
		GameObject leftSound = GameObject.Find("btnLeftSoundBtn");
		
		//Buttons unhidden when game is over
		GameObject bottomRetry = GameObject.Find("btnBottomReplayBtn");
		GameObject bottomMenu = GameObject.Find("btnBottomMainMenuReturn");
	
		// Acts only if all five buttons exist. Passing true hides the side buttons and shows the
		// replay and menu buttons, and passing false does the reverse. Each button's renderer and
		// colliders are switched together, so a hidden button cannot be clicked.
		if(leftMenu != null && leftMusic != null && leftSound != null && bottomRetry != null && bottomMenu != null) {
			
			//Button visibility on the "Left" Buttons
			leftMenu.renderer.enabled = !enable;
			leftMenu.collider.enabled = !enable;
			leftMenu.GetComponent<BoxCollider>().enabled = !enable;
			
			leftMusic.renderer.enabled = !enable;
			leftMusic.collider.enabled = !enable;
			leftMusic.GetComponent<BoxCollider>().enabled = !enable;
			
			leftSound.renderer.enabled = !enable;
			leftSound.collider.enabled = !enable;
			leftSound.GetComponent<BoxCollider>().enabled = !enable;
			
			//Button visibility on the "Bottom" Buttons
			bottomRetry.renderer.enabled = enable;		
			bottomRetry.collider.enabled = enable;
			bottomRetry.GetComponent<BoxCollider>().enabled = enable;	

			bottomMenu.renderer.enabled = enable;
			bottomMenu.collider.enabled = enable;
			bottomMenu.GetComponent<BoxCollider>().enabled = enable;		
		}
	}

}

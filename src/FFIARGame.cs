/*
 * Runs one connect-in-a-row match at a time as a singleton that survives scene loads. NewGame
 * sizes the board, numbers every possible winning line and records, for each cell, which lines
 * pass through it. Each drop goes through DropPiece, which writes the cell and calls UpdateScore:
 * that doubles the mover's value on those lines, zeroes the opponent's, and flags a winner when a
 * line reaches magic_win_number. Update paces turns with turnTimer and canMakeMove and triggers
 * MakeAIMove for computer players. AfterMove spawns the visible checker and names it after its row
 * and column, and EndGame reads those names to highlight and spin the winning run before clearing
 * the board for the next NewGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FFIARGame : MonoBehaviour
{

    /// <summary>
    /// Set by the first Awake; any later copy destroys itself, so Instance always returns the
    /// surviving component.
    /// </summary>
    private static FFIARGame instance;

    /// <summary>
    /// Chooses the opponent pairing in GetOtherPlayer and the turn order in ChangeTurn; the PCvsPC
    /// demo mode also skips sounds, replay buttons and the arrow and touch-area visuals.
    /// </summary>
    public FFIARGameMode currPlayMode;

    /// <summary>
    /// Passed to AI.AutoMove as its numeric enum value.
    /// </summary>
    public FFIARDifficulty difficulty = FFIARDifficulty.Medium;

    /// <summary>
    /// Columns and rows; the board array is column-major, so cell (column, row) sits at column *
    /// boardSizeY + row.
    /// </summary>
    public int boardSizeX;
    public int boardSizeY;
    /// <summary>
    /// Run length needed to win; NewGame derives magic_win_number and the line map from it.
    /// </summary>
    public int numberOfPiecesToConnect;
    /// <summary>
    /// Seconds Update waits after canMakeMove goes false before the next move is allowed.
    /// </summary>
    public float timeBetweenTurns;

    [System.NonSerialized]
    public float turnTimer;

    /// <summary>
    /// Whose move it is; advanced by ChangeTurn when DropPiece is asked to change turns.
    /// </summary>
    public FFIARPlayers currentTurn = FFIARPlayers.PlayerOne;

    /// <summary>
    /// Cell count, width times height; IsTie compares the piece count against it.
    /// </summary>
    [System.NonSerialized]
    public int totalSize;

    /// <summary>
    /// Number of distinct winning lines, which is also the length of every scoreArray row; for a 7
    /// by 6 board with 4 to connect it is 69.
    /// </summary>
    [System.NonSerialized]
    public int winningPlaces;

    /// <summary>
    /// Reset to 0 by NewGame; nothing else in this class changes it.
    /// </summary>
    [System.NonSerialized]
    public int depth;
    /// <summary>
    /// Twenty preallocated states; NewGame fills every board with the empty value NONE but seeds
    /// scores only in statestack[0], which becomes currentState.
    /// </summary>
    [System.NonSerialized]
    public FFIARGameState[] statestack; 			//stack of states

    /// <summary>
    /// The state that DropPiece, UpdateScore, IsWinner, IsTie and GetWinningConnections all read
    /// and write.
    /// </summary>
    [System.NonSerialized]
    public FFIARGameState currentState;

    /// <summary>
    /// Equals 1 &lt;&lt; numberOfPiecesToConnect: a line entry starts at 1 and doubles with each
    /// own piece, so it reaches this value exactly when the line is full of one player's pieces.
    /// </summary>
    [System.NonSerialized]
    public int magic_win_number;

    /// <summary>
    /// Cleared by every NewGame call, whatever the mode.
    /// </summary>
    [System.NonSerialized]
    public bool firstGame = true;

    /// <summary>
    /// Set by callers when a game starts and cleared by EndGame; Update paces turns only while it
    /// is true.
    /// </summary>
    [System.NonSerialized]
    public bool isGameInProgress;

    /// <summary>
    /// True only while MakeAIMove is running AutoMove and AfterMove.
    /// </summary>
    [System.NonSerialized]
    public bool isMoveInProgress;

    /// <summary>
    /// False while the between-turn delay runs; Update sets it true once turnTimer reaches
    /// timeBetweenTurns, and NewGame and MakeAIMove set it back to false.
    /// </summary>
    [System.NonSerialized]
    public bool canMakeMove;

    /// <summary>
    /// Column indexes ordered from the centre outward, built in NewGame.
    /// </summary>
    [System.NonSerialized]
    public int[] dropOrder;

    /// <summary>
    /// For each cell, the ids of the winning lines that pass through it, ended by -1.
    /// </summary>
    [System.NonSerialized]
    public int[][] map;					//lines that oscilate over our game array

    [System.NonSerialized]
    public int returnRow;

    /// <summary>
    /// After AI.AutoMove succeeds, returnColumn and returnRow are handed to AfterMove, and
    /// returnColumn picks the arrow left visible on a computer win.
    /// </summary>
    [System.NonSerialized]
    public int returnColumn;

    [System.NonSerialized]
    public int returnX1;

    [System.NonSerialized]
    public int returnY1;

    [System.NonSerialized]
    public int returnX2;

    [System.NonSerialized]
    public int returnY2;

    /// <summary>
    /// Checker prefabs indexed by player enum value; FFIARGamePCvsPC replaces the two demo entries
    /// each game.
    /// </summary>
    [System.NonSerialized]
    public GameObject[] checkers;

    /// <summary>
    /// Effect prefabs; entries 0 to 3 are the seasonal drop effects chosen in ShowCheckerEffect.
    /// </summary>
    [System.NonSerialized]
    public GameObject[] effects;

    public FFIARAI AI;

    /// <summary>
    /// Checkers waiting for their drop effect, oldest first, with their names: AddDropEffect
    /// queues each one and ShowCheckerEffect takes the oldest into lastChecker and lastCheckerName.
    /// </summary>
    private Queue<GameObject> pendingCheckers = new Queue<GameObject>();
    private Queue<string> pendingCheckerNames = new Queue<string>();
    private int lastCheckerEffect;
    private GameObject lastChecker;
    private string lastCheckerName;

    private bool spinCheckers;
    /// <summary>
    /// Filled by ShowWinningCheckers in the order matches are found; SpinCheckers turns them while
    /// spinCheckers is true.
    /// </summary>
    private GameObject winChecker1, winChecker2, winChecker3, winChecker4;

    private void Awake()
    {
        if (FFIARGame.instance != null && FFIARGame.instance != this)
        {
            // Removes only this component, not its game object; returning here also keeps a
            // duplicate from starting its own spin timer.
            Destroy(this);
            return;
        }
        else
        {
            FFIARGame.instance = this;
            // Keeps the game logic alive across scene loads, so the menu demo and real games share
            // one state.
            DontDestroyOnLoad(this);
        }

        //Start Spinning Checkers
        InvokeRepeating("SpinCheckers", 0.03f, 0.03f); //30 ms
    }

    private void Start()
    {
        //Load checkers
        checkers = new GameObject[7];
        // Each slot is the player's enum value from GetHashCode, the same index used for scores
        // and board cells; the two demo slots are replaced per game by FFIARGamePCvsPC.
        checkers[FFIARPlayers.PCMainMenu1.GetHashCode()] = Resources.Load("Checkers/SpringChecker") as GameObject;
        checkers[FFIARPlayers.PCMainMenu2.GetHashCode()] = Resources.Load("Checkers/AutumnChecker") as GameObject;
        checkers[FFIARPlayers.PlayerOne.GetHashCode()] = Resources.Load("Checkers/SummerChecker") as GameObject;
        checkers[FFIARPlayers.PlayerTwo.GetHashCode()] = Resources.Load("Checkers/SpringChecker") as GameObject;
        checkers[FFIARPlayers.PlayerThree.GetHashCode()] = Resources.Load("Checkers/SummerChecker") as GameObject;
        checkers[FFIARPlayers.PlayerFour.GetHashCode()] = Resources.Load("Checkers/AutumnChecker") as GameObject;
        checkers[FFIARPlayers.PC.GetHashCode()] = Resources.Load("Checkers/WinterChecker") as GameObject;

        //Load Effects
        effects = new GameObject[6];
        // The index order here must match the checker-name branches in ShowCheckerEffect.
        effects[0] = Resources.Load("Effects/SummerEffect") as GameObject;
        effects[1] = Resources.Load("Effects/SpringEffect") as GameObject;
        effects[2] = Resources.Load("Effects/AutumnEffect") as GameObject;
        effects[3] = Resources.Load("Effects/WinterEffect") as GameObject;
        effects[4] = Resources.Load("Effects/GameOverEffect") as GameObject;
        effects[5] = Resources.Load("Effects/WinningPieceEffect") as GameObject;

    }

    private void SpinCheckers()
    {
        // Runs every 30 ms from Awake, and 3 degrees per tick turns each winning checker about 100
        // degrees per second around Y. Only winChecker4 is checked because it is the last of the
        // four to be assigned.
        if (spinCheckers && winChecker4 != null)
        {
            winChecker1.gameObject.transform.Rotate(0, 3, 0);
            winChecker2.gameObject.transform.Rotate(0, 3, 0);
            winChecker3.gameObject.transform.Rotate(0, 3, 0);
            winChecker4.gameObject.transform.Rotate(0, 3, 0);
        }
    }

    private void Update()
    {
        // While a game runs and moves are blocked, frame time accumulates until timeBetweenTurns
        // unblocks moves. On a computer turn the move is made at once and MakeAIMove blocks moves
        // again, which starts the next delay; on a human turn canMakeMove stays true until set
        // elsewhere.
        if (isGameInProgress && !canMakeMove)
        {
            // Any spin left from a finished game stops as soon as the next game starts waiting.
            spinCheckers = false;

            turnTimer += Time.deltaTime;
            if (turnTimer >= timeBetweenTurns)
            {
                turnTimer = 0.0f;
                canMakeMove = true;
                // Computer moves happen for the PC in one-player mode and for both sides in the
                // demo.
                if ((currPlayMode == FFIARGameMode.OnePlayer && currentTurn == FFIARPlayers.PC) || (currPlayMode == FFIARGameMode.PCvsPC))
                {
                    MakeAIMove(currentTurn);
                }
            }

        }
    }

    public static FFIARGame Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Rebuilds all per-game data for a width-by-height board that needs num in a row. Callers set
    /// currPlayMode and currentTurn first, because the music check and later turn changes read
    /// them, and set isGameInProgress afterwards.
    /// </summary>
    public void NewGame(int width, int height, int num)
    {
        spinCheckers = false;
        boardSizeX = width;
        boardSizeY = height;
        totalSize = width * height;
        numberOfPiecesToConnect = num;
        // For num = 4 this is 16: a line entry goes 1, 2, 4, 8, 16 as four pieces of one player
        // land on it.
        magic_win_number = 1 << numberOfPiecesToConnect;

        winningPlaces = GetNumberOfWinningPlaces(boardSizeX, boardSizeY, numberOfPiecesToConnect);

        isMoveInProgress = false;
        depth = 0;

        statestack = new FFIARGameState[20];

        for (int i = 0; i < 20; i++)
        {
            statestack[i] = new FFIARGameState(totalSize);

            //init to NONE which is empty value
            for (int j = 0; j < totalSize; j++)
            {
                // NONE marks an empty cell for DropPiece and GetWinningConnections; player values
                // index arrays of length 7, so they stay below it.
                statestack[i].board[j] = (int)FFIARPlayers.NONE;
            }

            // One row per player enum value, each holding one counter per winning line.
            statestack[i].scoreArray[0] = new int[winningPlaces];
            statestack[i].scoreArray[1] = new int[winningPlaces];
            statestack[i].scoreArray[2] = new int[winningPlaces];
            statestack[i].scoreArray[3] = new int[winningPlaces];
            statestack[i].scoreArray[4] = new int[winningPlaces];
            statestack[i].scoreArray[5] = new int[winningPlaces];
            statestack[i].scoreArray[6] = new int[winningPlaces];
        }

        currentState = statestack[0];

        // Every line starts at 1 for every player, so each score starts at winningPlaces;
        // UpdateScore then doubles or zeroes these entries.
        for (int i = 0; i < winningPlaces; i++)
        {
            currentState.scoreArray[0][i] = 1;
            currentState.scoreArray[1][i] = 1;
            currentState.scoreArray[2][i] = 1;
            currentState.scoreArray[3][i] = 1;
            currentState.scoreArray[4][i] = 1;
            currentState.scoreArray[5][i] = 1;
            currentState.scoreArray[6][i] = 1;
        }
        currentState.score[0] = winningPlaces;
        currentState.score[1] = winningPlaces;
        currentState.score[2] = winningPlaces;
        currentState.score[3] = winningPlaces;
        currentState.score[4] = winningPlaces;
        currentState.score[5] = winningPlaces;
        currentState.score[6] = winningPlaces;
        currentState.winner = FFIARPlayers.NONE;
        currentState.numberOfPieces = 0;

        //initialize map
        map = new int[boardSizeX * boardSizeY][];

        for (int x = 0; x < boardSizeX; x++)
        {
            for (int y = 0; y < boardSizeY; y++)
            {
                // A cell lies on at most num lines in each of the four directions, so 4 * num ids
                // plus the -1 end marker always fit.
                map[x * boardSizeY + y] = new int[numberOfPiecesToConnect * 4 + 1];
                map[x * boardSizeY + y][0] = -1;
            }
        }

        // n numbers the lines in order: horizontal first, then vertical, then both diagonals. The
        // final count always equals winningPlaces, so every id is a valid scoreArray index.
        int n = 0;
        int index;
        int[] l;
        //generate all winning lines for map
        // - generate horizontal lines
        for (int row = 0; row < boardSizeY; row++)
        {
            // Start columns stop at width - num so the whole line stays on the board; for width 7
            // and num 4 that is columns 0 to 3.
            for (int column = 0; column < boardSizeX - numberOfPiecesToConnect + 1; column++)
            {
                for (int p = 0; p < numberOfPiecesToConnect; p++)
                {
                    l = map[(column + p) * boardSizeY + row];
                    // Walks to the current -1 end marker, writes line id n there and moves the
                    // marker one slot on; the other three directions append the same way.
                    for (index = 0; l[index] != -1; index++) ;
                    l[index++] = n;
                    l[index] = -1;
                }
                n++;
            }
        }
        // - generate vertical lines
        for (int column = 0; column < boardSizeX; column++)
        {
            for (int row = 0; row < boardSizeY - numberOfPiecesToConnect + 1; row++)
            {
                for (int p = 0; p < numberOfPiecesToConnect; p++)
                {
                    l = map[column * boardSizeY + row + p];
                    for (index = 0; l[index] != -1; index++) ;
                    l[index++] = n;
                    l[index] = -1;
                }
                n++;
            }
        }
        // - generate top left to bottom right lines
        for (int row = 0; row < boardSizeY - numberOfPiecesToConnect + 1; row++)
        {
            for (int column = 0; column < boardSizeX - numberOfPiecesToConnect + 1; column++)
            {
                for (int p = 0; p < numberOfPiecesToConnect; p++)
                {
                    // Both column and row rise with p.
                    l = map[(column + p) * boardSizeY + row + p];
                    for (index = 0; l[index] != -1; index++) ;
                    l[index++] = n;
                    l[index] = -1;
                }
                n++;
            }
        }
        // - generate bottom left to top right lines
        for (int row = 0; row < boardSizeY - numberOfPiecesToConnect + 1; row++)
        {
            // Starts at the rightmost column and steps left as the row rises, so column - p never
            // drops below 0.
            for (int column = boardSizeX - 1; column >= numberOfPiecesToConnect - 1; column--)
            {
                for (int p = 0; p < numberOfPiecesToConnect; p++)
                {
                    l = map[(column - p) * boardSizeY + row + p];
                    for (index = 0; l[index] != -1; index++) ;
                    l[index++] = n;
                    l[index] = -1;
                }
                n++;
            }
        }
        dropOrder = new int[boardSizeX];
        // Alternates around the centre: for width 7, k starts at 3 and moves by -1, +2, -3, +4,
        // -5, +6, giving 3, 2, 4, 1, 5, 0, 6; for width 4 it gives 2, 1, 3, 0.
        int k = boardSizeX / 2;
        for (int i = 1; i <= boardSizeX; i++)
        {
            dropOrder[i - 1] = k;
            k += i % 2 == 0 ? i : -i;
        }

        //Start the music for the game (not for the background)
        if (currPlayMode != FFIARGameMode.PCvsPC && firstGame == true)
        {
            MusicEffect.Play(Music.gamemusic);
        }

        // The first move waits a full timeBetweenTurns, counted by Update.
        canMakeMove = false;

        turnTimer = 0.0f;

        firstGame = false;

    }

    /// <summary>
    /// Counts winning lines in all four directions. With both sizes at least n, the closed form
    /// adds y(x-n+1) horizontal, x(y-n+1) vertical and 2(x-n+1)(y-n+1) diagonal lines; for 7, 6, 4
    /// that is 24 + 21 + 24 = 69. If only one size reaches n, only lines along that size fit, and
    /// if neither does there are none.
    /// </summary>
    private int GetNumberOfWinningPlaces(int x, int y, int n)
    {
        if (x < n && y < n)
            return 0;
        if (x < n)
            return x * (y - n + 1);
        if (y < n)
            return y * (x - n + 1);
        return 4 * x * y - 3 * x * n - 3 * y * n + 3 * x + 3 * y - 4 * n + 2 * n * n + 2;
    }

    public int[] GetBoard()
    {
        return currentState.board;
    }

    public int GetPlayerScore(FFIARPlayers player)
    {
        // Each score always equals the sum of that player's scoreArray row, because UpdateScore
        // changes both by the same amounts.
        return currentState.score[player.GetHashCode()];
    }

    /// <summary>
    /// Returns false when the column is off the board or full, and row then stays 0; otherwise row
    /// holds the landing row. A successful drop always advances the turn.
    /// </summary>
    public bool MakeMove(FFIARPlayers player, int column, out int row)
    {
        row = 0;

        if (column >= boardSizeX || column < 0)
        {
            return false;
        }

        int droppedRow = DropPiece(player, column, true);

        if (row >= 0 && droppedRow >= 0)
        {
            row = droppedRow;
        }

        return (droppedRow >= 0);
    }

    public void MakeAIMove(FFIARPlayers player)
    {
        isMoveInProgress = true;
        // AutoMove receives the difficulty's numeric value. On success, returnColumn and returnRow
        // are passed to AfterMove to show the piece.
        if (AI.AutoMove(player, difficulty.GetHashCode(), 0, -1))
        {
            if (currPlayMode != FFIARGameMode.PCvsPC)
                SoundEffect.Play(Sound.gameboardplace2);

            turnTimer = 0.0f;
            AfterMove(player, returnColumn, returnRow);
        }
        isMoveInProgress = false;
        // The win and tie checks run even if AutoMove returned false, using whatever currentState
        // holds.
        if (IsWinner(player))
        {
            Debug.Log("PC WON");
            if (currPlayMode != FFIARGameMode.PCvsPC)
            {
                EnableReplay(true);
                SoundEffect.Play(Sound.gameboardwinpc);
            }
            EndGame(true);

            // Arrows exist only in play scenes; when found, every arrow except the winning
            // column's is hidden.
            GameObject arrows = (GameObject.Find("Board").transform.Find("Arrows")) == null ? null : GameObject.Find("Board").transform.Find("Arrows").gameObject;
            if (arrows != null)
            {
                for (int i = 0; i < boardSizeX; i++)
                {
                    if (i != returnColumn)
                    {
                        GameObject arrow = arrows.transform.Find(i + "_0").gameObject;
                        arrow.renderer.enabled = false;
                    }
                }
            }
        }
        else if (IsTie())
        {
            if (currPlayMode != FFIARGameMode.PCvsPC)
            {
                EnableReplay(true);
                SoundEffect.Play(Sound.gameboardtie);
            }
            EndGame(false);
        }

        // Restarts the between-turn delay in Update, which ignores it once the game has ended.
        canMakeMove = false;
    }

    public void AfterMove(FFIARPlayers player, int selectedColumn, int selectedRow)
    {
        // Only the scene changes here; DropPiece has already updated the board state, so any
        // exception is logged and play continues without the visible checker.
        try
        {

            if (currPlayMode != FFIARGameMode.PCvsPC)
            {
                GameObject arrows = GameObject.Find("Board").transform.Find("Arrows").gameObject;
                GameObject touchareas = GameObject.Find("Board").transform.Find("TouchAreas").gameObject;

                // Arrows and touch areas are found by the name column + "_0".
                GameObject arrow = arrows.transform.Find(selectedColumn + "_0").gameObject;
                GameObject drop = touchareas.transform.Find(selectedColumn + "_0").gameObject;

                Transform spawnTransform = drop.GetComponent<DropChecker>().spawnTransform;
                SimpleRotation arrowRotation = arrow.GetComponent<SimpleRotation>();

                // The clone name is passed to AddDropEffect before the rename below, because
                // ShowCheckerEffect reads the checker type from the text before '('.
                GameObject checker = (GameObject)Instantiate(checkers[player.GetHashCode()], spawnTransform.position, spawnTransform.rotation);

                //Add effects
                AddDropEffect(player.GetHashCode(), checker, checker.name);

                checker.transform.parent = GameObject.Find("Board").transform.Find("Checkers");
                // The X_row/Y_column/ prefix is parsed back by ShowWinningCheckers to find the
                // winning pieces.
                checker.name = "X_" + selectedRow + "/Y_" + selectedColumn + "/" + checker.name;
                // The chosen column's arrow gets rotation speed (180, 0, 0); every other arrow is
                // reset to its touch area's staticEulerAngles and stopped.
                arrowRotation.rotationSpeed = new Vector3(180, 0, 0);

                for (int i = 0; i < boardSizeX; i++)
                {
                    if (i != selectedColumn)
                    {
                        GameObject arrow2 = arrows.transform.Find(i + "_0").gameObject;
                        GameObject drop2 = touchareas.transform.Find(i + "_0").gameObject;

                        arrow2.transform.eulerAngles = drop2.GetComponent<DropChecker>().staticEulerAngles;
                        arrow2.GetComponent<SimpleRotation>().rotationSpeed = Vector3.zero;
                    }
                }
            }
            else
            {
                //Check parent object of dropping places
                GameObject refcheckers = GameObject.Find("Board").transform.Find("ReferenceCheckers").gameObject;

                //Iterate all dropping places
                for (int i = 0; i < refcheckers.transform.GetChildCount(); i++)
                {
                    // Demo boards mark each column's spawn point with a ReferenceCheckers child
                    // named by the column number; a non-numeric name makes int.Parse throw, and
                    // the catch below logs it.
                    GameObject refchecker = refcheckers.transform.GetChild(i).gameObject;

                    //Find position to spawn based on selected column
                    if (int.Parse(refchecker.name) == selectedColumn)
                    {
                        GameObject checker = (GameObject)Instantiate(checkers[player.GetHashCode()], refchecker.transform.position, refchecker.transform.rotation);

                        //Add effects
                        AddDropEffect(player.GetHashCode(), checker, checker.name);

                        //Add it to Checkers parent object
                        checker.transform.parent = GameObject.Find("Board").transform.Find("Checkers");
                        // Uses the same name format as the play branch, so the winning-piece
                        // lookup also works in the demo.
                        checker.name = "X_" + selectedRow + "/Y_" + selectedColumn + "/" + checker.name;
                        break;
                    }
                }
            }

        }
        catch
        {
            Debug.Log("Error on AfterMove");
        }
    }


    public int DropPiece(FFIARPlayers player, int column, bool doChangeTurn)
    {
        // Scans rows upward from 0 to the first empty cell in the column; with rows 0 and 1
        // filled, j stops at 2. Returns that row, or -1 with nothing changed when the column is
        // full. The column must already be in range, which MakeMove checks.
        int j = 0;

        while (currentState.board[column * boardSizeY + j] != (int)FFIARPlayers.NONE) //NONE means EMPTY
        {
            j++;
            if (j >= boardSizeY)
            {
                return -1;
            }
        }

        currentState.board[column * boardSizeY + j] = player.GetHashCode();
        currentState.numberOfPieces++;
        // Scoring and win detection finish before the turn changes.
        UpdateScore(player, column, j);

        if (doChangeTurn)
        {
            ChangeTurn();
        }

        return j;
    }

    /*
     * Add Effects to checker that will be dropped
     * */
    public void AddDropEffect(int checkerEffect, GameObject checker, string checkerName)
    {
        // Each checker waits in the queue, so checkers dropped less than 1.25 s apart each get
        // their own effect. ShowCheckerEffect runs 1.25 s later for the oldest one.
        lastCheckerEffect = checkerEffect;
        pendingCheckers.Enqueue(checker);
        pendingCheckerNames.Enqueue(checkerName);
        Invoke("ShowCheckerEffect", 1.25f);
    }

    public void ShowCheckerEffect()
    {
        lastChecker = pendingCheckers.Dequeue();
        lastCheckerName = pendingCheckerNames.Dequeue();
        // Picks the effect from the prefab name before '(' and offsets it per type. Parenting the
        // effect to the checker makes it follow the piece; names that match no branch add nothing.
        string checkerType = lastCheckerName.Split('(')[0];

        // lastChecker compares equal to null once the checker has been destroyed, for example
        // after the demo clears the board.
        if (effects != null && lastChecker != null && checkerType != null)
        {
            if (checkerType == "SummerChecker")
            {
                GameObject effect = (GameObject)Instantiate(effects[0], lastChecker.transform.position, lastChecker.transform.rotation);
                effect.transform.parent = lastChecker.transform;
            }
            else if (checkerType == "SpringChecker")
            {
                GameObject effect = (GameObject)Instantiate(effects[1], lastChecker.transform.position + new Vector3(0, 0, 0.15f), lastChecker.transform.rotation);
                effect.transform.parent = lastChecker.transform;
            }
            else if (checkerType == "AutumnChecker")
            {
                GameObject effect = (GameObject)Instantiate(effects[2], lastChecker.transform.position + new Vector3(0, 0, 0.2f), lastChecker.transform.rotation);
                effect.transform.parent = lastChecker.transform;
            }
            else if (checkerType == "WinterChecker")
            {
                GameObject effect = (GameObject)Instantiate(effects[3], lastChecker.transform.position + new Vector3(-0.045f, 0.02f, 0.2f), lastChecker.transform.rotation);
                effect.transform.parent = lastChecker.transform;
            }
        }
    }

    public void UpdateScore(FFIARPlayers player, int x, int y)
    {
        // For each line through (x, y), the mover's entry doubles and the opponent's drops to 0,
        // since that opponent can no longer complete the line. Example: an open line holding two
        // of the mover's pieces goes from 4 to 8 and raises the mover's score by 4. A line the
        // opponent has already zeroed stays 0 under doubling. In modes where GetOtherPlayer gives
        // NONE there is no opponent row to zero; a line still needs all its cells to win.
        int i = 0;
        int j;
        int score_diff_self = 0;
        int score_diff_opp = 0;
        int playerIndex = player.GetHashCode();
        int otherPlayerIndex = GetOtherPlayer(player).GetHashCode();
        bool hasOpponent = otherPlayerIndex != (int)FFIARPlayers.NONE;

        // Visits each line id listed for cell (x, y) until the -1 marker.
        for (i = 0; map[x * boardSizeY + y][i] != -1; i++)
        {
            j = map[x * boardSizeY + y][i];
            score_diff_self += currentState.scoreArray[playerIndex][j];
            currentState.scoreArray[playerIndex][j] <<= 1;

            if (hasOpponent)
            {
                score_diff_opp += currentState.scoreArray[otherPlayerIndex][j];
                currentState.scoreArray[otherPlayerIndex][j] = 0;
            }

            // Only the first completed line sets winner; later completions leave it as it is.
            if (currentState.scoreArray[playerIndex][j] == magic_win_number && currentState.winner == FFIARPlayers.NONE)
            {
                // winner
                currentState.winner = player;
            }
        }
        // Adding the old values matches the doubling, and subtracting the opponent's old values
        // matches the zeroing.
        currentState.score[playerIndex] += score_diff_self;
        if (hasOpponent)
        {
            currentState.score[otherPlayerIndex] -= score_diff_opp;
        }
    }

    public bool IsWinner(FFIARPlayers player)
    {
        if (currentState.winner != player)
        {
            return false;
        }
        return true;
    }

    public bool IsTie()
    {
        // A full board counts as a tie only when there is no winner, so a win on the last cell
        // stays a win.
        if (currentState.numberOfPieces == totalSize && currentState.winner == FFIARPlayers.NONE)
        {
            return true;
        }
        return false;
    }

    public bool GetWinningConnections(out Vector2[] positions)
    {
        // Rescans currentState.board for num consecutive cells holding the winner's value, trying
        // four run directions in turn and stopping at the first match. positions receives (row,
        // column) pairs that match the X_ and Y_ parts of checker names. Must run before
        // ClearStackAndMap empties the board; returns false when no run is found.
        bool found = false;
        positions = new Vector2[numberOfPiecesToConnect];
        // In the first pass h walks columns and p walks rows, so it checks runs stacked within one
        // column.

        //generate vertical lines
        for (int h = 0; h < boardSizeX; h++)
        {

            for (int p = 0; p < boardSizeY - numberOfPiecesToConnect + 1; p++)
            {

                int count = 0;

                // Breaking at the first cell that differs means count reaches num only for a full
                // run.
                for (int c = 0; c < numberOfPiecesToConnect; c++)
                {
                    if (currentState.board[h * boardSizeY + p + c] == currentState.winner.GetHashCode())
                    {
                        count++;
                    }
                    else
                    {
                        break;
                    }
                }

                if (count == numberOfPiecesToConnect)
                {
                    found = true;
                    //Add the positions that have the winning checkers
                    for (int k = 0; k < positions.Length; k++)
                    {
                        // Entry k is (row p + k, column h).
                        positions[k] = new Vector2(p + k, h);
                    }
                    break;
                }
            }

            if (found)
            {
                break;
            }
        }

        if (!found)
        {
            // generate horizontal lines
            for (int p = 0; p < boardSizeY; p++)
            {
                // In this pass p is a row and h + c steps across columns, so runs lie along one
                // row.
                for (int h = 0; h < boardSizeX - numberOfPiecesToConnect + 1; h++)
                {

                    int count = 0;
                    for (int c = 0; c < numberOfPiecesToConnect; c++)
                    {
                        if (currentState.board[(h + c) * boardSizeY + p] == currentState.winner.GetHashCode())
                        {
                            count++;
                        }
                        else
                        {
                            break;
                        }
                    }

                    if (count == numberOfPiecesToConnect)
                    {
                        found = true;
                        //Add the positions that have the winning checkers
                        for (int k = 0; k < positions.Length; k++)
                        {
                            positions[k] = new Vector2(p, h + k);
                        }
                        break;
                    }
                }
                if (found)
                {
                    break;
                }
            }
        }
        if (!found)
        {
            // generate top left to bottom right lines
            for (int h = 0; h < boardSizeX - numberOfPiecesToConnect + 1; h++)
            {
                for (int p = 0; p < boardSizeY - numberOfPiecesToConnect + 1; p++)
                {

                    int count = 0;
                    for (int c = 0; c < numberOfPiecesToConnect; c++)
                    {
                        // Column and row both rise with c.
                        if (currentState.board[(h + c) * boardSizeY + p + c] == currentState.winner.GetHashCode())
                        {
                            count++;
                        }
                        else
                        {
                            break;
                        }
                    }

                    if (count == numberOfPiecesToConnect)
                    {
                        found = true;
                        //Add the positions that have the winning checkers
                        for (int k = 0; k < positions.Length; k++)
                        {
                            positions[k] = new Vector2(p + k, h + k);
                        }
                        break;
                    }
                }
                if (found)
                {
                    break;
                }
            }
        }
        if (!found)
        {
            // generate bottom left to top right lines
            for (int h = 0; h < boardSizeX - numberOfPiecesToConnect + 1; h++)
            {
                // The row falls as the column rises; p starts at num - 1 or above so p - c stays
                // on the board.
                for (int p = boardSizeY - 1; p >= numberOfPiecesToConnect - 1; p--)
                {

                    int count = 0;
                    for (int c = 0; c < numberOfPiecesToConnect; c++)
                    {
                        if (currentState.board[(h + c) * boardSizeY + (p - c)] == currentState.winner.GetHashCode())
                        {
                            count++;
                        }
                        else
                        {
                            break;
                        }
                    }

                    if (count == numberOfPiecesToConnect)
                    {
                        found = true;
                        //Add the positions that have the winning checkers
                        for (int k = 0; k < positions.Length; k++)
                        {
                            positions[k] = new Vector2(p - k, h + k);
                        }
                        break;
                    }
                }
                if (found)
                {
                    break;
                }
            }
        }
        return found;
    }

    public FFIARPlayers GetOtherPlayer(FFIARPlayers player)
    {
        // Opponent pairs exist only for one-player and demo modes; every other mode returns NONE.
        FFIARPlayers opponent = FFIARPlayers.NONE;

        if (currPlayMode == FFIARGameMode.OnePlayer)
        {
            opponent = player == FFIARPlayers.PlayerOne ? FFIARPlayers.PC : FFIARPlayers.PlayerOne;
        }
        else if (currPlayMode == FFIARGameMode.PCvsPC)
        {
            opponent = player == FFIARPlayers.PCMainMenu1 ? FFIARPlayers.PCMainMenu2 : FFIARPlayers.PCMainMenu1;
        }

        return opponent;
    }

    private void ClearStackAndMap()
    {
        //Clear Stack
        for (int i = 0; i < 20; i++)
        {
            //init to NONE which is empty value
            for (int j = 0; j < totalSize; j++)
            {
                statestack[i].board[j] = (int)FFIARPlayers.NONE;
            }
        }
        //reset current state to stack[0]
        currentState = statestack[0];

        //Reset map values to -1
        for (int x = 0; x < boardSizeX; x++)
        {
            for (int y = 0; y < boardSizeY; y++)
            {
                map[x * boardSizeY + y][0] = -1;
            }
        }
    }
    public void EndGame(bool showCheckers)
    {
        // Both paths clear the board state; the winning path first reads it to highlight the run
        // and starts spinning 1.5 s later. Clearing isGameInProgress stops Update's turn pacing
        // and lets the demo controller start its countdown.
        if (showCheckers)
        {
            ShowWinningCheckers();
            Invoke("StartSpinningCheckers", 1.5f);
        }
        else
        {
            //Clear stack and game area
            ClearStackAndMap();
        }

        isGameInProgress = false;
    }

    public void ShowWinningCheckers()
    {
        // Matches each checker's row and column, taken from its name, against the winning
        // positions and turns on its WinningPieceEffect child. The first four matches become
        // winChecker1 to winChecker4 for spinning, so with more than four to connect the extra
        // pieces glow but do not spin. The board state is cleared at the end even when no run is
        // found.
        GameObject checkersparent = GameObject.Find("Board").transform.Find("Checkers").gameObject;

        Vector2[] winningCoordinates;
        int currentChecker = 0;
        if (GetWinningConnections(out winningCoordinates))
        {
            //Iterate all checkers on the board
            for (int i = 0; i < checkersparent.transform.childCount; i++)
            {

                GameObject checker = checkersparent.transform.GetChild(i).gameObject;

                //Get positions
                string name = checker.name;
                string[] splitcheckername = name.Split('/');
                // For a name like X_2/Y_5/..., nameX is 2 (the row) and nameY is 5 (the column).
                float nameX = float.Parse(splitcheckername[0].Split('_')[1]);
                float nameY = float.Parse(splitcheckername[1].Split('_')[1]);

                //Iterate all winning positions
                foreach (Vector2 v in winningCoordinates)
                {
                    if (v.x == nameX && v.y == nameY)
                    {
                        //Enable winning effect in this checker
                        checker.transform.Find("WinningPieceEffect").gameObject.SetActive(true);
                        switch (currentChecker)
                        {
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
                        currentChecker++;
                    }
                }
            }
        }

        ClearStackAndMap();
    }

    private void StartSpinningCheckers()
    {
        ///Spin Winning Checkers
        GameObject checkersparent = GameObject.Find("Board").transform.Find("Checkers").gameObject;
        for (int i = 0; i < checkersparent.transform.childCount; i++)
        {
            GameObject checker = checkersparent.transform.GetChild(i).gameObject;
            checker.rigidbody.Sleep();
            checker.rigidbody.isKinematic = true;
        }

        spinCheckers = true;
    }

    public void Reset()
    {
        // Ends a running game without highlighting; does nothing when no game is in progress.
        if (isGameInProgress)
        {
            EndGame(false);
        }
    }

    public void ChangeTurn()
    {
        // One-player alternates PlayerOne and PC, two-player alternates PlayerOne and PlayerTwo,
        // and other modes cycle PlayerOne through PlayerFour. The demo alternates its two players,
        // and any other value leaves the turn unchanged.
        switch (currentTurn)
        {
            case FFIARPlayers.PCMainMenu1:
                currentTurn = FFIARPlayers.PCMainMenu2;
                break;
            case FFIARPlayers.PCMainMenu2:
                currentTurn = FFIARPlayers.PCMainMenu1;
                break;
            case FFIARPlayers.PC:
                currentTurn = FFIARPlayers.PlayerOne;
                break;
            case FFIARPlayers.PlayerOne:
                currentTurn = (currPlayMode == FFIARGameMode.OnePlayer ? FFIARPlayers.PC : FFIARPlayers.PlayerTwo);
                break;
            case FFIARPlayers.PlayerTwo:
                currentTurn = (currPlayMode == FFIARGameMode.TwoPlayers ? FFIARPlayers.PlayerOne : FFIARPlayers.PlayerThree);
                break;
            case FFIARPlayers.PlayerThree:
                currentTurn = FFIARPlayers.PlayerFour;
                break;
            case FFIARPlayers.PlayerFour:
                currentTurn = FFIARPlayers.PlayerOne;
                break;
        }
        Debug.Log("Current player: " + currentTurn.ToString());
    }

    /* This function is used to enable or disable the buttons that only appear in the game.
     *  When the game ends they change state.
     * */
    public void EnableReplay(bool enable)
    {
        // enable true hides and disables the three side buttons and shows the replay and return
        // buttons; false does the reverse. If any of the five buttons is missing from the scene,
        // nothing changes.
        GameObject btnMainMenu = GameObject.Find("btnLeftMainMenuReturn");
        GameObject btnMusic = GameObject.Find("btnLeftMusicBtn");
        GameObject btnSound = GameObject.Find("btnLeftSoundBtn");
        GameObject btnReplayBtn = GameObject.Find("btnBottomReplayBtn");
        GameObject btnMainMenuReturn = GameObject.Find("btnBottomMainMenuReturn");
        if (btnMainMenu != null && btnMusic != null && btnSound != null && btnReplayBtn != null && btnMainMenuReturn != null)
        {
            btnMainMenu.renderer.enabled = !enable;
            btnMainMenu.collider.enabled = !enable;
            btnMainMenu.GetComponent<BoxCollider>().enabled = !enable;

            btnMusic.renderer.enabled = !enable;
            btnMusic.collider.enabled = !enable;
            btnMusic.GetComponent<BoxCollider>().enabled = !enable;

            btnSound.renderer.enabled = !enable;
            btnSound.collider.enabled = !enable;
            btnSound.GetComponent<BoxCollider>().enabled = !enable;

            btnReplayBtn.renderer.enabled = enable;
            btnReplayBtn.collider.enabled = enable;
            btnReplayBtn.GetComponent<BoxCollider>().enabled = enable;

            btnMainMenuReturn.renderer.enabled = enable;
            btnMainMenuReturn.collider.enabled = enable;
            btnMainMenuReturn.GetComponent<BoxCollider>().enabled = enable;
        }
    }
}

/// <summary>
/// Holds one game position: a column-major board of player values with NONE for empty, the winner,
/// the piece count, and per-player line values and scores indexed by player enum value.
/// </summary>
public class FFIARGameState
{

    public int[] board;
    public FFIARPlayers winner;
    public int numberOfPieces;
    /// <summary>
    /// NewGame allocates the seven inner arrays with one entry per winning line.
    /// </summary>
    public int[][] scoreArray = new int[7][];
    public int[] score = new int[7];

    public FFIARGameState(int totalBoardSize)
    {
        // Cells start at 0 here; NewGame overwrites them with NONE.
        board = new int[totalBoardSize];
    }
}

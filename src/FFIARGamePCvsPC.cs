/*
 * Keeps a computer-versus-computer demo running on the FFIARGame singleton: a 7 by 6,
 * four-in-a-row game at Medium difficulty. Ten seconds after each game ends, it destroys the old
 * checkers and starts another. Each game gets two different random checker skins, and the first
 * player's skin changes from one game to the next.
 */
using UnityEngine; 

public class FFIARGamePCvsPC : MonoBehaviour {

    private float nextGameTimer;
    private float timeForNextGame = 10.0f;

    /// <summary>
    /// Static, so the last skin of the first player is remembered across instances.
    /// </summary>
    private static float LastPC1CheckerNumber = -1;

    void Start()
    {
        NewPCvsPCGame();
    }

    void Update()
    {
        if (FFIARGame.Instance.currPlayMode == FFIARGameMode.PCvsPC)
        {
            if (!FFIARGame.Instance.isGameInProgress)
            {
                nextGameTimer += Time.deltaTime;
                if (nextGameTimer >= timeForNextGame)
                {
                    //Destroy Checkers
                    GameObject checkersParent = GameObject.Find("Board").transform.Find("Checkers").gameObject;
                    // Destroy takes effect at the end of the frame, so the child count stays fixed
                    // while this loop runs.
                    for (int i = 0; i < checkersParent.transform.GetChildCount(); i++)
                    {
                        Destroy(checkersParent.transform.GetChild(i).gameObject);
                    }

                    nextGameTimer = 0;
                    NewPCvsPCGame();
                }
            }
        }
    }

    public static void NewPCvsPCGame()
    {
        // Mode and first player are set before NewGame, which reads the mode to decide on music;
        // isGameInProgress is set only once the board exists.
        FFIARGame.Instance.currPlayMode = FFIARGameMode.PCvsPC;
        FFIARGame.Instance.currentTurn = FFIARPlayers.PCMainMenu1;
        FFIARGame.Instance.difficulty = FFIARDifficulty.Medium;
        SetRandomCheckersForPC();

        FFIARGame.Instance.NewGame(7, 6, 4);
        FFIARGame.Instance.isGameInProgress = true;
    }

    private static void SetRandomCheckersForPC()
    {
        string pc1Checker = string.Empty;
        string pc2Checker = string.Empty;
        //Determine the checkers to use for each player
        float randomNumber1 = Random.Range(0, 4);
        // Rerolls until the first player's pick differs from the previous game's; the second pick
        // must then differ from the first.
        do
        {
            randomNumber1 = Random.Range(0, 4);
        }
        while (randomNumber1 == LastPC1CheckerNumber);
        LastPC1CheckerNumber = randomNumber1;
        float randomNumber2 = -1;
        do
        {
            randomNumber2 = Random.Range(0, 4);
        }
        while (randomNumber1 == randomNumber2);

        // Values 0, 1 and 2 map to Spring, Summer and Autumn, and any other value gives Winter.
        pc1Checker = randomNumber1 == 0.0f ? "Checkers/SpringChecker" : randomNumber1 == 1.0f ? "Checkers/SummerChecker" : randomNumber1 == 2.0f ? "Checkers/AutumnChecker" : "Checkers/WinterChecker";
        pc2Checker = randomNumber2 == 0.0f ? "Checkers/SpringChecker" : randomNumber2 == 1.0f ? "Checkers/SummerChecker" : randomNumber2 == 2.0f ? "Checkers/AutumnChecker" : "Checkers/WinterChecker";
        FFIARGame.Instance.checkers[FFIARPlayers.PCMainMenu1.GetHashCode()] = Resources.Load(pc1Checker) as GameObject;
        FFIARGame.Instance.checkers[FFIARPlayers.PCMainMenu2.GetHashCode()] = Resources.Load(pc2Checker) as GameObject;
    }

}

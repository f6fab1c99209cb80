/*
 * The scenes' layouts and the blank placeholder assets, registered with the stand-in engine as
 * the Unity player would load them from the scene files and Resources, which are not here. Each
 * layout holds only the objects, components and settings that the scripts look up or read.
 */
using System;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Register must run before Host.Open, because Open looks up the layout by this name. Assets
    /// are keyed by the same paths that the scripts pass to Resources.Load.
    /// </summary>
    public static void Register()
    {
        Host.AddScene("startGame", StartGame);
        Host.AddScene("MainMenu", MainMenu);
        // GameMode takes columns, boards and the replay scene number. Two players get one board of
        // 7 columns and replay scene 0, three players get three boards of 4 columns, and four
        // players get four boards of 4 columns.
        Host.AddScene("GameMode2Player", () => GameMode(7, 1, 0));
        Host.AddScene("GameMode3Player", () => GameMode(4, 3, 1));
        Host.AddScene("GameMode4Player", () => GameMode(4, 4, 2));
        Host.AddScene("Credits", Credits);

        foreach (string season in new[] { "Spring", "Summer", "Autumn", "Winter" })
        {
            // Prefabs are not scene roots, so their scripts never wake or update. Each checker
            // gets a Rigidbody and an inactive WinningPieceEffect child.
            GameObject checker = Host.Prefab("Checkers/" + season + "Checker");
            Host.Add<Rigidbody>(checker);
            Host.Make("WinningPieceEffect", checker).SetActive(false);
            Host.Prefab("Effects/" + season + "Effect");
        }
        Host.Prefab("Effects/GameOverEffect");
        Host.Prefab("Effects/WinningPieceEffect");
        foreach (string colour in new[] { "Blue", "Green", "Orange", "Red" })
        {
            Host.Prefab("Fireworks/CFXM_Firework_" + colour);
        }
        // Each audio prefab carries its script and an AudioSource, so SoundEffect.Instance finds
        // both with GetComponent after instantiating it.
        GameObject music = Host.Prefab("MusicEffect");
        Host.Add<MusicEffect>(music);
        Host.Add<AudioSource>(music);
        GameObject sound = Host.Prefab("SoundEffect");
        Host.Add<SoundEffect>(sound);
        Host.Add<AudioSource>(sound);
        foreach (string material in new[] { "musicBtn", "musicOffBtn", "soundBtn", "soundOffBtn" })
        {
            Host.AddAsset("Materials/" + material, new Material());
        }
        Host.AddAsset("Audio/menumusic", new AudioClip());
        Host.AddAsset("Audio/gamemusic", new AudioClip());
        // One clip per Sound value, stored under "Audio/" plus the value's name, which is the same
        // path SoundEffect.Play loads. AddAsset gives the clip that name, and the stub AudioSource
        // prints it.
        foreach (Sound clip in Enum.GetValues(typeof(Sound)))
        {
            Host.AddAsset("Audio/" + clip, new AudioClip());
        }
    }

    /// <summary>
    /// Plays a frame; once startGame has played one, opens MainMenu, as the splash screen's end
    /// would.
    /// </summary>
    public static void Step()
    {
        Host.Frame();
        // Host.Frame has already loaded any scene asked for during the frame, so this test sees
        // startGame only if nothing else was opened. The first Step therefore runs startGame's
        // Start calls and then moves on to MainMenu.
        if (Host.sceneName == "startGame")
        {
            Host.Open("MainMenu");
        }
    }

    /// <summary>
    /// Plays frames for that many seconds of game time.
    /// </summary>
    public static void Wait(float seconds)
    {
        // At 60 frames a second, 1.5 seconds gives 90 frames. Math.Round rounds halves to even, so
        // 2.5 frames becomes 2 and 3.5 becomes 4. Going through Step lets startGame hand over to
        // MainMenu partway through a wait.
        int frames = (int)Math.Round(seconds * Host.framesPerSecond);
        for (int frame = 0; frame < frames; frame++)
        {
            Step();
        }
    }

    static void StartGame()
    {
        // GameLogic carries FFIARGame, with its AI on the same object, and FFIARGamePvsP. Both
        // wait 0.9 seconds between turns.
        Host.Add<StartMusic>(Host.Make("StartMusic", null));
        GameObject logic = Host.Make("GameLogic", null);
        FFIARGame game = Host.Add<FFIARGame>(logic);
        game.AI = Host.Add<FFIARAI>(logic);
        game.timeBetweenTurns = 0.9f;
        Host.Add<FFIARGamePvsP>(logic).timeBetweenTurns = 0.9f;
    }

    static void MainMenu()
    {
        GameObject menu = Host.Make("MainMenu", null);
        Host.Add<MainMenuScript>(menu);
        // One button per difficulty, named from the enum member's name, for example
        // "btn1PlayerEasy".
        foreach (FFIARDifficulty difficulty in Enum.GetValues(typeof(FFIARDifficulty)))
        {
            ModeSelection onePlayer = Host.Add<ModeSelection>(Button("btn1Player" + difficulty));
            onePlayer.mode = FFIARGameMode.OnePlayer;
            onePlayer.difficulty = difficulty;
        }
        Host.Add<ModeSelection>(Button("btn2PlayerGame")).mode = FFIARGameMode.TwoPlayers;
        Host.Add<ModeSelection>(Button("btn3PlayerGame")).mode = FFIARGameMode.ThreePlayers;
        Host.Add<ModeSelection>(Button("btn4PlayerGame")).mode = FFIARGameMode.FourPlayers;
        Host.Add<GoToCredits>(Button("btnCredits"));

        // The reference checkers are children named "0" to "6", one for each of the seven menu
        // columns, and FFIARGamePCvsPC sits on the board.
        GameObject board = Host.Make("Board", null);
        Host.Make("Checkers", board);
        GameObject references = Host.Make("ReferenceCheckers", board);
        for (int column = 0; column < 7; column++)
        {
            Host.Make(column.ToString(), references);
        }
        Host.Add<FFIARGamePCvsPC>(board);
        Host.Add<ChangeAndroidQuality>(menu).water = Host.Make("Water", null);
    }

    /// <summary>
    /// A game scene of boards boards with columns columns each; replayScene is the replay button's
    /// scene number.
    /// </summary>
    static void GameMode(int columns, int boards, int replayScene)
    {
        GameObject game = Host.Make("Game", null);
        Host.Add<AwakeGameStart>(game);
        SetGameProgressOnStart progress = Host.Add<SetGameProgressOnStart>(game);
        // One move factor per board, each (0, 0, 0.1), filled in by the loop below.
        progress.touchAreaMoveFactors = new Vector3[boards];

        GameObject board = Host.Make("Board", null);
        GameObject arrows = Host.Make("Arrows", board);
        GameObject touchAreas = Host.Make("TouchAreas", board);
        Host.Make("Checkers", board);
        for (int boardNumber = 0; boardNumber < boards; boardNumber++)
        {
            progress.touchAreaMoveFactors[boardNumber] = new Vector3(0, 0, 0.1f);
            for (int column = 0; column < columns; column++)
            {
                // The arrow and the touch area share a name such as "3_0" for column 3 on board 0,
                // but they sit under different parents, so "Board/Arrows/3_0" and
                // "Board/TouchAreas/3_0" tell them apart. The BoxCollider lets Host.Click accept
                // the touch area.
                GameObject arrow = Host.Make(column + "_" + boardNumber, arrows);
                Host.Add<Renderer>(arrow);
                Host.Add<SimpleRotation>(arrow);
                GameObject touchArea = Host.Make(column + "_" + boardNumber, touchAreas);
                Host.Add<BoxCollider>(touchArea);
                DropChecker dropChecker = Host.Add<DropChecker>(touchArea);
                dropChecker.columnNumber = column;
                dropChecker.boardNumber = boardNumber;
                dropChecker.spawnTransform = touchArea.transform;
                dropChecker.arrowTransform = arrow.transform;
            }
        }

        Host.Add<GoToMenu>(Button("btnLeftMainMenuReturn"));
        Host.Add<GoToMenu>(Button("btnBottomMainMenuReturn"));
        Host.Add<MusicButton>(Button("btnLeftMusicBtn"));
        Host.Add<SoundButton>(Button("btnLeftSoundBtn"));
        Host.Add<RestartButtonScript>(Button("btnBottomReplayBtn")).scene = replayScene;

        // One marker a player, at its FFIARPlayers index; the two-player scene also serves the
        // game against the computer (PC).
        GameObject players = Host.Make("Players", null);
        RotatePlayers rotatePlayers = Host.Add<RotatePlayers>(players);
        // With one board, three slots are filled from index 0, giving PC, PlayerOne and PlayerTwo.
        // With n boards, n + 1 slots are filled from index 1, so slot 0 stays null: four boards
        // put PlayerOne to PlayerFour at 1 to 4. Each marker gets an inactive RotateWinner child.
        rotatePlayers.arrayPlayers = new GameObject[boards == 1 ? 3 : boards + 1];
        for (int player = boards == 1 ? 0 : 1; player < rotatePlayers.arrayPlayers.Length; player++)
        {
            rotatePlayers.arrayPlayers[player] = Host.Make(((FFIARPlayers)player).ToString(), players);
            Host.Make("RotateWinner", rotatePlayers.arrayPlayers[player]).SetActive(false);
        }

        // The rotate buttons exist only in scenes with several boards. The left one turns
        // doRotateRight off, and the right one keeps the component's default.
        if (boards > 1)
        {
            RotatingBoard rotateLeft = Host.Add<RotatingBoard>(Button("btnRotateLeft"));
            rotateLeft.gameBoard = board;
            rotateLeft.doRotateRight = false;
            Host.Add<RotatingBoard>(Button("btnRotateRight")).gameBoard = board;
        }
        Host.Add<RemoveWaterIfNeeded>(game).water = Host.Make("Water", null);
    }

    static void Credits()
    {
        Host.Add<BackToMainMenu>(Button("btnBack"));
        GameObject fireWorks = Host.Make("FireWorks", null);
        FireWorks launcher = Host.Add<FireWorks>(fireWorks);
        launcher.timeBetweenFireWorks = 1;
        // Three launch spots, Location0 to Location2, under the launcher, one second apart.
        launcher.fireWorkLocations = new Transform[3];
        for (int location = 0; location < launcher.fireWorkLocations.Length; location++)
        {
            launcher.fireWorkLocations[location] = Host.Make("Location" + location, fireWorks).transform;
        }
        // The scene's own event starts the fireworks as it opens.
        launcher.ActivateFireWorks();
    }

    /// <summary>
    /// A button is a scene root with a Renderer, so scripts can show or hide it, and a BoxCollider,
    /// without which Host.Click refuses it.
    /// </summary>
    static GameObject Button(string name)
    {
        GameObject button = Host.Make(name, null);
        Host.Add<Renderer>(button);
        Host.Add<BoxCollider>(button);
        return button;
    }
}

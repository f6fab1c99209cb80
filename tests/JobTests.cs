/*
 * Each job of the game played as the example plays it, through the example's scenes: what the
 * player then sees, hears and has saved, and the branches that the jobs rest on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test begins where Play's constructor leaves it, with MainMenu open after startGame's first
/// frame. Time in the game moves only through Scenes.Step or Scenes.Wait.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void StartPlaysTheMenuMusicAndOpensTheMainMenu()
    {
        Assert.Equal("MainMenu", Host.sceneName);
        Assert.True(GamePlay.started);
        // Printed() returns everything written since its last call, so these are the first three
        // lines of the run: startGame is entered, the menu music starts, then MainMenu loads.
        Assert.Equal(new[] { "scene startGame", "audio menumusic", "scene MainMenu" }, Printed().Split('\n').Take(3).Select(line => line.Trim()));
    }

    [Theory]
    [InlineData("MainMenu")]
    [InlineData("GameMode3Player")]
    public void ASceneOpenedBeforeStartGameGoesToStartGame(string scene)
    {
        // Clearing Host and GamePlay.started makes the next Open look like a fresh launch. The
        // requested scene therefore hands over to startGame, which opens MainMenu one frame later.
        Host.Reset();
        GamePlay.started = false;
        Host.Open(scene);
        Assert.Equal("startGame", Host.sceneName);
        Scenes.Step();
        Assert.Equal("MainMenu", Host.sceneName);
    }

    [Fact]
    public void TheMenuDemoPlaysAGameAndStartsAnotherTenSecondsAfter()
    {
        // One second in, the menu's own computer-against-computer game is running. The loop then
        // waits at most fifty seconds, one at a time, for it to end.
        Scenes.Wait(1);
        Assert.True(FFIARGame.Instance.isGameInProgress);
        for (int second = 0; second < 50 && FFIARGame.Instance.isGameInProgress; second++)
        {
            Scenes.Wait(1);
        }
        Assert.False(FFIARGame.Instance.isGameInProgress);
        int checkers = Host.Find("Board/Checkers").transform.childCount;
        Assert.True(checkers >= 7);
        // A finished demo shows its four winning checkers lit, unless the board filled up into a
        // tie.
        Assert.True(Lit() == 4 || FFIARGame.Instance.IsTie());

        // Nine seconds after the end, the board still holds the old game's checkers. At 10.1
        // seconds a new game is running and its board holds at most one checker.
        Scenes.Wait(9);
        Assert.Equal(checkers, Host.Find("Board/Checkers").transform.childCount);
        Scenes.Wait(1.1f);
        Assert.True(FFIARGame.Instance.isGameInProgress);
        Assert.True(Host.Find("Board/Checkers").transform.childCount < 2);
    }

    [Fact]
    public void OnePlayerPlaysTheComputerUntilTheGameEnds()
    {
        Click("btn1PlayerExpert");
        Assert.Equal("GameMode2Player", Host.sceneName);
        Scenes.Wait(1);
        for (int move = 0; move < 21 && FFIARGame.Instance.isGameInProgress; move++)
        {
            // Touch areas are named column_board. move % 7 walks columns 0 to 6 of board 0 and
            // starts over, with two seconds for the computer's reply each time, for at most 21
            // clicks.
            Click("Board/TouchAreas/" + move % 7 + "_0");
            Scenes.Wait(2);
        }

        // The expert computer wins against this fixed pattern. Its four checkers light, one arrow
        // stays shown, the replay button appears and the music button hides.
        Assert.False(FFIARGame.Instance.isGameInProgress);
        Assert.Equal(FFIARPlayers.PC, FFIARGame.Instance.currentState.winner);
        Assert.Contains("PC WON", Printed());
        Assert.Equal(4, Lit());
        Assert.Equal(1, ArrowsShown());
        Assert.True(Host.Find("btnBottomReplayBtn").renderer.enabled);
        Assert.False(Host.Find("btnLeftMusicBtn").renderer.enabled);
        Assert.True(Host.IsActive(Host.Find("Players/PC/RotateWinner")));
        // The PC's RotateWinner is active and keeps turning the PC about z, so its angle two
        // seconds later differs.
        float turned = Host.Find("Players/PC").transform.eulerAngles.z;
        Scenes.Wait(2);
        Assert.NotEqual(turned, Host.Find("Players/PC").transform.eulerAngles.z);
    }

    [Fact]
    public void TwoPlayersShareOneBoardAndTheWinningCheckersSpin()
    {
        Click("btn2PlayerGame");
        Scenes.Wait(1);
        // PlayerOne stacks column 0 while PlayerTwo answers in column 1, so the seventh drop
        // completes a vertical four.
        Drop("0_0", "1_0", "0_0", "1_0", "0_0", "1_0", "0_0");

        Assert.Contains("PLAYERONE WON", Printed());
        Assert.Equal(7, Host.Find("Board/Checkers").transform.childCount);
        Assert.Equal(4, Lit());
        Assert.Equal(1, ArrowsShown());
        Assert.True(Host.IsActive(Host.Find("Players/PlayerOne/RotateWinner")));
        // Child 6 is the seventh and last checker dropped, the top of the winning column. It is
        // made kinematic and spins about y.
        Transform winning = Host.Find("Board/Checkers").transform.GetChild(6);
        Assert.True(Host.IsActive(winning.Find("WinningPieceEffect").gameObject));
        float turned = winning.eulerAngles.y;
        Scenes.Wait(1);
        Assert.True(winning.gameObject.rigidbody.isKinematic);
        Assert.NotEqual(turned, winning.eulerAngles.y);
    }

    [Fact]
    public void ThreePlayersTakeOnlyTheBoardsInViewAndTurnTheStand()
    {
        Click("btn3PlayerGame");
        Assert.Equal("GameMode3Player", Host.sceneName);
        Scenes.Wait(1);
        // At the start this drop on board 1 is refused, because board 1 is not in view.
        Drop("0_1");
        Assert.Equal(0, Host.Find("Board/Checkers").transform.childCount);

        // Turning right by half a board puts currentBoard at 0.5 and the stand at 60 degrees, with
        // boards 0 and 1 both in view.
        Click("btnRotateRight");
        Scenes.Wait(1);
        Assert.Equal(0.5f, FFIARGamePvsP.Instance.currentBoard);
        Assert.Equal(60f, Host.Find("Board").transform.eulerAngles.y);
        // Of these three drops only two land, and the turn passes twice, from PlayerOne to
        // PlayerThree.
        Drop("0_1", "0_0", "0_2");
        Assert.Equal(2, Host.Find("Board/Checkers").transform.childCount);
        Assert.Equal(FFIARPlayers.PlayerThree, FFIARGamePvsP.Instance.currentTurn);
    }

    [Fact]
    public void AWinAcrossTwoBoardsTurnsTheStandToShowIt()
    {
        Click("btn3PlayerGame");
        Scenes.Wait(1);
        // Turning left from 0 wraps round to 2.5, which brings boards 2 and 0 into view.
        Click("btnRotateLeft");
        Scenes.Wait(1);
        // Turns go PlayerOne, PlayerTwo, PlayerThree, so PlayerOne takes columns 2 and 3 of board
        // 2.
        Drop("2_2", "0_2", "1_2", "3_2");
        Click("btnRotateRight");
        Scenes.Wait(1);
        Assert.Equal(0f, FFIARGamePvsP.Instance.currentBoard);
        // PlayerOne's drops are the third and sixth, columns 0 and 1 of board 0, which continue
        // the row from board 2. The win turns the stand back to 2.5 so both boards show.
        Drop("3_0", "2_0", "0_0", "3_0", "2_0", "1_0");

        Assert.Equal(FFIARPlayers.PlayerOne, FFIARGamePvsP.Instance.winner);
        Assert.Equal(4, Lit());
        Assert.Equal(2.5f, FFIARGamePvsP.Instance.currentBoard);
    }

    [Fact]
    public void FourPlayersTakeTurnsOnFourBoards()
    {
        Click("btn4PlayerGame");
        Assert.Equal("GameMode4Player", Host.sceneName);
        // Sixteen touch areas serve the four boards of this mode.
        Assert.Equal(16, Host.Find("Board/TouchAreas").transform.childCount);
        Scenes.Wait(1);
        // Four drops land on board 0, columns 0 to 3, one for each player. After three drops it is
        // PlayerFour's turn, and after the fourth the turn is back with PlayerOne.
        Drop("0_0", "1_0", "2_0");
        Assert.Equal(FFIARPlayers.PlayerFour, FFIARGamePvsP.Instance.currentTurn);
        Drop("3_0");
        Assert.Equal(FFIARPlayers.PlayerOne, FFIARGamePvsP.Instance.currentTurn);
        Assert.Equal(4, Host.Find("Board/Checkers").transform.childCount);
    }

    [Fact]
    public void TheLiteVersionHidesTheFourPlayerButton()
    {
        Assert.True(Host.IsActive(Host.Find("btn4PlayerGame")));
        // Restarting and stepping one frame reopens the menu under the Lite version. That menu
        // hides the four-player button, so Host.Click finds nothing to press.
        GamePlay.version = Version.ffLite;
        Restart();
        Scenes.Step();
        Assert.False(Host.IsActive(Host.Find("btn4PlayerGame")));
        Assert.False(Host.Click("btn4PlayerGame"));
    }

    [Fact]
    public void ReplayStartsTheSameGameAfresh()
    {
        Click("btn2PlayerGame");
        Scenes.Wait(1);
        Drop("0_0", "1_0", "0_0", "1_0", "0_0", "1_0", "0_0");
        // Replay reloads GameMode2Player with an empty board and the replay button hidden again.
        Click("btnBottomReplayBtn");

        Assert.Equal("GameMode2Player", Host.sceneName);
        Scenes.Wait(1);
        Assert.Equal(0, Host.Find("Board/Checkers").transform.childCount);
        Assert.False(Host.Find("btnBottomReplayBtn").renderer.enabled);
        Drop("4_0");
        Assert.Equal(1, Host.Find("Board/Checkers").transform.childCount);
    }

    [Fact]
    public void ReplayAgainstTheComputerKeepsItsDifficulty()
    {
        Click("btn1PlayerHard");
        // Ending the game and enabling replay directly brings up the replay button without playing
        // a game to its end.
        FFIARGame.Instance.EndGame(false);
        FFIARGame.Instance.EnableReplay(true);
        Click("btnBottomReplayBtn");

        Assert.Equal(FFIARGameMode.OnePlayer, FFIARGame.Instance.currPlayMode);
        Assert.Equal(FFIARDifficulty.Hard, FFIARGame.Instance.difficulty);
        Scenes.Wait(1);
        Assert.True(FFIARGame.Instance.isGameInProgress);
        // The computer answers within the second's wait, so two checkers stand after one drop.
        Drop("4_0");
        Assert.Equal(2, Host.Find("Board/Checkers").transform.childCount);
    }

    [Fact]
    public void TheReturnButtonsEscapeAndTheCreditsBackButtonGoToTheMenu()
    {
        Click("btn2PlayerGame");
        // Clearing the printed output lets the next check see only what the return click plays.
        Printed();
        Click("btnLeftMainMenuReturn");
        Assert.Equal("MainMenu", Host.sceneName);
        Assert.Contains("audio menumusic", Printed());

        Click("btn1PlayerEasy");
        // Pressing Escape during the one-player game returns to MainMenu on the next frame.
        Host.Press(KeyCode.Escape);
        Scenes.Step();
        Assert.Equal("MainMenu", Host.sceneName);

        Click("btnCredits");
        Click("btnBack");
        Assert.Equal("MainMenu", Host.sceneName);
    }

    [Fact]
    public void TheCreditsLaunchFireworks()
    {
        Click("btnCredits");
        Assert.Equal("Credits", Host.sceneName);
        Scenes.Wait(3);
        // This counts which of the four firework colours has a clone in the scene, since
        // Instantiate names each copy with (Clone).
        int fireworks = new[] { "Blue", "Green", "Orange", "Red" }.Count(colour => Host.Find("CFXM_Firework_" + colour + "(Clone)") != null);
        Assert.True(fireworks > 0);
    }

    [Fact]
    public void TheMusicButtonTurnsTheMusicOffAndOnAndSavesIt()
    {
        Click("btn2PlayerGame");
        Printed();
        Click("btnLeftMusicBtn");
        // Turning the music off stops MusicEffect's audio and swaps the button material. The saved
        // MusicOn is 1 while the music is off and 0 once it is back on.
        Assert.False(MusicEffect.Instance._audio.isPlaying);
        Assert.Equal("musicOffBtn", Host.Find("btnLeftMusicBtn").renderer.sharedMaterial.name);
        Assert.Contains("MusicOn=1", Saved());

        Click("btnLeftMusicBtn");
        Assert.Contains("audio gamemusic", Printed());
        Assert.Equal("musicBtn", Host.Find("btnLeftMusicBtn").renderer.sharedMaterial.name);
        Assert.Contains("MusicOn=0", Saved());
    }

    [Fact]
    public void TheSoundButtonTurnsTheSoundOffAndOnAndSavesIt()
    {
        Click("btn2PlayerGame");
        Scenes.Wait(1);
        // Sound follows the same rule: SoundOn=1 is saved while muted, and a drop then prints no
        // audio line.
        Click("btnLeftSoundBtn");
        Assert.Equal("soundOffBtn", Host.Find("btnLeftSoundBtn").renderer.sharedMaterial.name);
        Assert.Contains("SoundOn=1", Saved());
        Printed();
        Drop("3_0");
        Assert.DoesNotContain("audio", Printed());

        Click("btnLeftSoundBtn");
        Assert.Equal("soundBtn", Host.Find("btnLeftSoundBtn").renderer.sharedMaterial.name);
        Assert.Contains("SoundOn=0", Saved());
        // With sound back on, the same drop plays DROP.
        Drop("3_0");
        Assert.Contains("audio DROP", Printed());
    }

    [Fact]
    public void MutedSettingsAreReadBackAtTheNextStart()
    {
        Click("btn2PlayerGame");
        Click("btnLeftMusicBtn");
        Click("btnLeftSoundBtn");
        Printed();
        // Restart reads back the prefs file the clicks wrote, so the new game starts silent with
        // both buttons showing their off materials.
        Restart();
        Click("btn2PlayerGame");
        Scenes.Wait(1);

        Assert.DoesNotContain("audio", Printed());
        Assert.Equal("musicOffBtn", Host.Find("btnLeftMusicBtn").renderer.sharedMaterial.name);
        Assert.Equal("soundOffBtn", Host.Find("btnLeftSoundBtn").renderer.sharedMaterial.name);
    }
}

/*
 * The rules under the jobs: FFIARGame's wins, ties and refused columns, FFIARAI's choice of
 * column, and FFIARGamePvsP's linked boards, turns and stand positions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// These tests call the singletons' rule methods directly, with no clicks or frames between moves.
/// </summary>
public class RulesTests : Play
{
    static FFIARGame Game
    {
        get { return FFIARGame.Instance; }
    }

    static FFIARGamePvsP Boards
    {
        get { return FFIARGamePvsP.Instance; }
    }

    static void NewOnePlayerGame()
    {
        NewGame(FFIARGameMode.OnePlayer, 7);
    }

    /// <summary>
    /// Every board here is six rows high, and width sets its number of columns.
    /// </summary>
    static void NewGame(FFIARGameMode mode, int width)
    {
        Game.currPlayMode = mode;
        Game.NewGame(width, 6, 4);
    }

    /// <summary>
    /// Each digit in columns is one drop for the player, so "124" drops into columns 1, 2 and 4.
    /// </summary>
    static void Drops(FFIARPlayers player, string columns)
    {
        foreach (char column in columns)
        {
            Game.DropPiece(player, column - '0', false);
        }
    }

    [Theory]
    [InlineData("", "1234", "0,1 0,2 0,3 0,4")]
    [InlineData("", "2222", "0,2 1,2 2,2 3,2")]
    [InlineData("122333", "0123", "0,0 1,1 2,2 3,3")]
    [InlineData("000112", "0123", "3,0 2,1 1,2 0,3")]
    public void FourInARowWinsInEachDirection(string computerColumns, string playerColumns, string cells)
    {
        // Cells come back as row,column. In the third case the computer fills column 1 to height
        // 1, column 2 to 2 and column 3 to 3, so PlayerOne's 0123 lands on rows 0 to 3, a rising
        // diagonal. The fourth case mirrors this and gives 3,0 2,1 1,2 0,3.
        NewOnePlayerGame();
        Drops(FFIARPlayers.PC, computerColumns);
        Assert.False(Game.IsWinner(FFIARPlayers.PlayerOne));
        Drops(FFIARPlayers.PlayerOne, playerColumns);

        Assert.True(Game.IsWinner(FFIARPlayers.PlayerOne));
        Assert.False(Game.IsWinner(FFIARPlayers.PC));
        Vector2[] positions;
        Assert.True(Game.GetWinningConnections(out positions));
        Assert.Equal(cells, string.Join(" ", positions.Select(cell => cell.x + "," + cell.y)));
    }

    [Fact]
    public void WithoutAnOpponentOnlyAFullLineOfOnePlayerWins()
    {
        NewGame(FFIARGameMode.FourPlayers, 7);
        Drops(FFIARPlayers.PlayerOne, "012");
        Drops(FFIARPlayers.PlayerTwo, "3");
        Drops(FFIARPlayers.PlayerOne, "4");
        // PlayerOne's columns 0, 1, 2 and 4 are broken by PlayerTwo's 3, so there is no win yet.
        // Three more drops in column 0 fill its rows 0 to 3.
        Assert.False(Game.IsWinner(FFIARPlayers.PlayerOne));
        Drops(FFIARPlayers.PlayerOne, "000");

        Assert.True(Game.IsWinner(FFIARPlayers.PlayerOne));
    }

    [Fact]
    public void AFullBoardWithoutARowIsATie()
    {
        NewOnePlayerGame();
        for (int column = 0; column < 7; column++)
        {
            for (int row = 0; row < 6; row++)
            {
                Assert.False(Game.IsTie());
                // The player changes every two rows and every column: column 0 has rows 0-1 PC,
                // rows 2-3 PlayerOne and rows 4-5 PC. No four in a line forms before all 42 cells
                // are full.
                Game.DropPiece((column + row / 2) % 2 == 0 ? FFIARPlayers.PC : FFIARPlayers.PlayerOne, column, false);
            }
        }
        Assert.True(Game.IsTie());
        Assert.False(Game.IsWinner(FFIARPlayers.PC) || Game.IsWinner(FFIARPlayers.PlayerOne));
    }

    [Fact]
    public void AFullOrOffBoardColumnIsRefused()
    {
        NewOnePlayerGame();
        int row;
        Assert.False(Game.MakeMove(FFIARPlayers.PlayerOne, -1, out row));
        Assert.False(Game.MakeMove(FFIARPlayers.PlayerOne, 7, out row));
        // Column 5 takes six pieces, landing in rows 0 to 5. The seventh is refused and leaves
        // both the turn and the piece count as they were.
        for (int piece = 0; piece < 6; piece++)
        {
            Assert.True(Game.MakeMove(Game.currentTurn, 5, out row));
            Assert.Equal(piece, row);
        }
        FFIARPlayers turn = Game.currentTurn;
        Assert.False(Game.MakeMove(turn, 5, out row));
        Assert.Equal(turn, Game.currentTurn);
        Assert.Equal(6, Game.currentState.numberOfPieces);
    }

    [Fact]
    public void TheComputerTakesAWinningDropInTheMenuDemo()
    {
        NewGame(FFIARGameMode.PCvsPC, 7);
        Drops(FFIARPlayers.PCMainMenu1, "666");
        Drops(FFIARPlayers.PCMainMenu2, "010");

        // PCMainMenu1 has three stacked in column 6, so the hard computer drops there and wins.
        Assert.True(Game.AI.AutoMove(FFIARPlayers.PCMainMenu1, (int)FFIARDifficulty.Hard, 0, -1));
        Assert.Equal(6, Game.returnColumn);
        Assert.True(Game.IsWinner(FFIARPlayers.PCMainMenu1));
    }

    [Fact]
    public void TheComputerBlocksThePlayersRow()
    {
        NewOnePlayerGame();
        // PlayerOne holds row 0 in columns 1, 2 and 4, with a gap at 3. The computer's 1 and 2
        // land on top of those, so the block is column 3.
        Drops(FFIARPlayers.PlayerOne, "124");
        Drops(FFIARPlayers.PC, "126");

        Assert.True(Game.AI.AutoMove(FFIARPlayers.PC, (int)FFIARDifficulty.Hard, 0, -1));
        Assert.Equal(3, Game.returnColumn);
        // Board cells run column by column, six to a column, so index 3 * 6 is column 3, row 0.
        Assert.Equal((int)FFIARPlayers.PC, Game.currentState.board[3 * 6]);
    }

    [Theory]
    [InlineData(5)]
    [InlineData(8)]
    public void TheComputerBlocksTheLastColumnOnBoardsOfOtherWidths(int width)
    {
        NewGame(FFIARGameMode.OnePlayer, width);
        // PlayerOne stacks three in the last column, width - 1, while the computer holds two in
        // column 0. For width 8 that last column is 7.
        Drops(FFIARPlayers.PlayerOne, new string((char)('0' + width - 1), 3));
        Drops(FFIARPlayers.PC, "00");

        Assert.True(Game.AI.AutoMove(FFIARPlayers.PC, (int)FFIARDifficulty.Hard, 0, -1));
        Assert.Equal(width - 1, Game.returnColumn);
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(2, 0)]
    public void ARowRunsOnFromOneBoardToTheNext(int firstBoard, int nextBoard)
    {
        Boards.currPlayMode = FFIARGameMode.ThreePlayers;
        Boards.NewGame(4, 6, 3, 4);
        // PlayerOne takes columns 2 and 3 of one four-column board and columns 0 and 1 of the
        // next, a row of four across the seam. With (2, 0), the last of the three boards runs on
        // into board 0.
        Boards.DropPiece(FFIARPlayers.PlayerOne, 2, firstBoard, true);
        Boards.DropPiece(FFIARPlayers.PlayerOne, 3, firstBoard, true);
        Boards.DropPiece(FFIARPlayers.PlayerOne, 0, nextBoard, true);
        Assert.False(Boards.IsWinner(FFIARPlayers.PlayerOne));
        Boards.DropPiece(FFIARPlayers.PlayerOne, 1, nextBoard, true);

        Assert.True(Boards.IsWinner(FFIARPlayers.PlayerOne));
        Assert.Equal(FFIARPlayers.PlayerOne, Boards.winner);
        // winningBoards holds the two boards the row spans, first board then next.
        Assert.Equal(new Vector2(firstBoard, nextBoard), Boards.winningBoards);
    }

    [Fact]
    public void AFullBoardWithoutARowIsATieForPlayers()
    {
        Boards.currPlayMode = FFIARGameMode.TwoPlayers;
        Boards.NewGame(7, 6, 1, 4);
        for (int column = 0; column < 7; column++)
        {
            for (int row = 0; row < 6; row++)
            {
                // This is the same two-rows-per-player pattern as the one-player tie test, here on
                // the single board of a two-player game.
                FFIARPlayers player = (column + row / 2) % 2 == 0 ? FFIARPlayers.PlayerOne : FFIARPlayers.PlayerTwo;
                Assert.False(Boards.IsTie());
                Boards.DropPiece(player, column, 0, true);
                Assert.False(Boards.IsWinner(player));
            }
        }
        Assert.True(Boards.IsTie());
    }

    [Theory]
    [InlineData(FFIARGameMode.TwoPlayers, "PlayerTwo PlayerOne")]
    [InlineData(FFIARGameMode.ThreePlayers, "PlayerTwo PlayerThree PlayerOne")]
    [InlineData(FFIARGameMode.FourPlayers, "PlayerTwo PlayerThree PlayerFour PlayerOne")]
    public void TurnsGoRoundAsManyPlayersAsTheModeHas(FFIARGameMode mode, string turns)
    {
        Boards.currPlayMode = mode;
        // Starting from PlayerOne, ChangeTurn is called until PlayerOne comes round again, and
        // each turn is recorded on the way.
        Boards.currentTurn = FFIARPlayers.PlayerOne;
        string taken = "";
        do
        {
            Boards.ChangeTurn();
            taken += (taken == "" ? "" : " ") + Boards.currentTurn;
        }
        while (Boards.currentTurn != FFIARPlayers.PlayerOne);
        Assert.Equal(turns, taken);
    }

    [Fact]
    public void TheStandWrapsRoundBothWays()
    {
        Boards.NewGame(4, 6, 3, 4);
        // Each step moves half a board. Going back from 0 wraps to 2.5, going forward from 2.5
        // wraps to 0, and the next forward step gives 0.5.
        Boards.ChangeCurrentBoard(false);
        Assert.Equal(2.5f, Boards.currentBoard);
        Boards.ChangeCurrentBoard(true);
        Assert.Equal(0f, Boards.currentBoard);
        Boards.ChangeCurrentBoard(true);
        Assert.Equal(0.5f, Boards.currentBoard);
    }
}

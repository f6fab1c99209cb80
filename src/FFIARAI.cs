/*
 * Picks the computer's move in the single-board game. Shortcuts come first: random drops early in
 * PEConnect mode, a centre opening on a 7-by-6 four-in-a-row board, and occasional random moves at
 * levels 4 and 5. Otherwise each playable column is tried on a copied state and scored by a
 * negamax search with alpha-beta pruning, with PushState and PopState keeping FFIARGame's state
 * stack and depth in step. The chosen column is then dropped for real.
 */
using UnityEngine;

public class FFIARAI : MonoBehaviour {

    /// <summary>
    /// Search bounds use -INT_MAX rather than int.MinValue, so negating a bound or a score never
    /// overflows.
    /// </summary>
    const int INT_MAX = 2147483647;

    /// <summary>
    /// Returns whole numbers from 0 to end - start; for rand(0, 2), Ceil gives 0 to 3 and % 3 maps
    /// 3 back to 0.
    /// </summary>
    double rand(double start, double end)
    {
        return Mathf.Ceil((float)(Random.Range(0f, 1f) * (end - start + 1.0f))) % (end - start + 1.0f);
    }
    
    /// <summary>
    /// column and row are value parameters, so the caller sees the result only through returnRow
    /// and returnColumn; true means a piece was dropped.
    /// </summary>
    public bool AutoMove(FFIARPlayers player, int level, int column, int row) 
    {
            int move = -1;
            int tempScore, tempColumn, tempRow;
            int alpha = -INT_MAX;

            if(FFIARGame.Instance.currPlayMode == FFIARGameMode.PEConnect && FFIARGame.Instance.currentState.numberOfPieces < 8)
            {
                column = Random.Range(0, FFIARGame.Instance.boardSizeX);	
                row = FFIARGame.Instance.DropPiece(player, column, true);
                // A negative row marks a full column, so random picks repeat until an open column
                // is found.
                while(row < 0)
                {
                    column = Random.Range(0, FFIARGame.Instance.boardSizeX);	
                    row = FFIARGame.Instance.DropPiece(player, column, true);
                }
                FFIARGame.Instance.returnRow = row;
                FFIARGame.Instance.returnColumn = column;
                return true;
            }
            
            if(FFIARGame.Instance.currentState.numberOfPieces < 2 && FFIARGame.Instance.boardSizeX == 7 && FFIARGame.Instance.boardSizeY == 6 && FFIARGame.Instance.numberOfPiecesToConnect == 4)
            {
                // Cells are stored column by column, boardSizeY per column, so boardSizeY * 3 is
                // the bottom of column 3; the centre is played on an empty board or when that cell
                // is taken.
                if(FFIARGame.Instance.currentState.numberOfPieces == 0 || FFIARGame.Instance.currentState.board[FFIARGame.Instance.boardSizeY * 3] != (int)FFIARPlayers.NONE)
                {
                    if(column != -1)
                        column = 3;
                    if(row != -1)
                        row = FFIARGame.Instance.currentState.numberOfPieces;
                    
                        row = FFIARGame.Instance.DropPiece(player, 3, true);
                        FFIARGame.Instance.returnRow = row;
                        FFIARGame.Instance.returnColumn = column;
                        return true;
                }
            }

            // Level 4 plays a random column about one time in three once more than 3 pieces are
            // down; level 5 does so about one time in four.
            if(FFIARGame.Instance.currentState.numberOfPieces > 3 && level == 4 && Random.Range(0, 3) == 1)
            {
                Debug.Log("Easy Random");
                column = Random.Range(0, FFIARGame.Instance.boardSizeX);	
                row = FFIARGame.Instance.DropPiece(player, column, true);
                while(row < 0)
                {
                    column = Random.Range(0, FFIARGame.Instance.boardSizeX);	
                    row = FFIARGame.Instance.DropPiece(player, column, true);
                }
                FFIARGame.Instance.returnRow = row;
                FFIARGame.Instance.returnColumn = column;
                return true;
            }
            
            if(FFIARGame.Instance.currentState.numberOfPieces > 5 && level == 5 && Random.Range(0, 4) == 1)
            {
                Debug.Log("Medium Random");
                column = Random.Range(0, FFIARGame.Instance.boardSizeX);	
                row = FFIARGame.Instance.DropPiece(player, column, true);
                while(row < 0)
                {
                    column = Random.Range(0, FFIARGame.Instance.boardSizeX);	
                    row = FFIARGame.Instance.DropPiece(player, column, true);
                }
                FFIARGame.Instance.returnRow = row;
                FFIARGame.Instance.returnColumn = column;
                return true;    
            }
            
            // Levels 5 and 6 search one ply shallower, since level is the depth at which Evaluate
            // stops.
            if(level == 5 || level == 6){
                level = level-1;
            }

            
            for(int indexColumn = 0; indexColumn < FFIARGame.Instance.boardSizeX; indexColumn++)
            {                                                    
                PushState();
                
                tempColumn = FFIARGame.Instance.dropOrder[indexColumn];
                tempRow = FFIARGame.Instance.DropPiece(player, tempColumn, false);
                if(tempRow < 0)
                {
                    PopState();
                    continue;
                }
                
                if(FFIARGame.Instance.currentState.winner == player)
                {
                    move = tempColumn;
                    PopState();
                    break;
                }

                // Evaluate scores the position for player after this drop; -alpha becomes the
                // bound for the opponent's replies.
                tempScore = Evaluate(player, level, -INT_MAX, -alpha);

                if(tempScore > alpha)
                {
                    alpha = tempScore;
                    move = tempColumn;
                }
                else if(tempScore == alpha)
                {
                    // An equal score replaces the earlier column about one time in three.
                    if(rand(0, 2) == 1)
                        move = tempColumn;
                }

                /* POP STATE */
                PopState();
            }

            if(move >= 0)
            {
                tempRow = FFIARGame.Instance.DropPiece(player, move, true);
                if(column != -1)
                    column = move;
                if(row != -1)
                    row = tempRow;
                
                FFIARGame.Instance.returnRow = tempRow;
                // returnColumn takes column, which holds move only when the caller passed a value
                // other than -1.
                FFIARGame.Instance.returnColumn = column;
                return true;
            }
            return false;
    }

    /// <summary>
    /// Undoes the last PushState; deeper stack entries stay as buffers that the next push
    /// overwrites.
    /// </summary>
    public void PopState()
    {
        FFIARGame.Instance.depth--;
        FFIARGame.Instance.currentState = FFIARGame.Instance.statestack[FFIARGame.Instance.depth];
    }

    /// <summary>
    /// Copies the stack entry at depth into the next one and makes it current; the copy covers the
    /// totalSize cells plus the scoreArray entries and scores of the one-player game's players (PC
    /// and PlayerOne) and the menu demo's, winner and piece count. Each push needs a matching
    /// PopState.
    /// </summary>
    public void PushState()
    {   
        int indexBoardLocations, indexWinningPlaces;
        int winningPlaces;
        
        winningPlaces = FFIARGame.Instance.winningPlaces;
        
        FFIARGameState save = FFIARGame.Instance.statestack[FFIARGame.Instance.depth];
        
        FFIARGame.Instance.depth++;            
        
        FFIARGameState newstate = FFIARGame.Instance.statestack[FFIARGame.Instance.depth];
        
        for(indexBoardLocations = 0; indexBoardLocations < FFIARGame.Instance.totalSize; indexBoardLocations++)
        {
            newstate.board[indexBoardLocations] = save.board[indexBoardLocations];
        }
        
        for(indexWinningPlaces = 0; indexWinningPlaces < winningPlaces; indexWinningPlaces++)
        {			
            newstate.scoreArray[0][indexWinningPlaces] = save.scoreArray[0][indexWinningPlaces];
            newstate.scoreArray[1][indexWinningPlaces] = save.scoreArray[1][indexWinningPlaces];
            newstate.scoreArray[5][indexWinningPlaces] = save.scoreArray[5][indexWinningPlaces];
            newstate.scoreArray[6][indexWinningPlaces] = save.scoreArray[6][indexWinningPlaces];
        }
        
        newstate.score[0] = save.score[0];
        newstate.score[1] = save.score[1];
        newstate.score[5] = save.score[5];
        newstate.score[6] = save.score[6];
        newstate.winner = save.winner;
        newstate.numberOfPieces = save.numberOfPieces;
        FFIARGame.Instance.currentState = newstate;
    }

    public int Evaluate(FFIARPlayers player, int level, int alpha, int beta)
    {
        int indexColumn;
        
        if(FFIARGame.Instance.currentState.winner == player)
        {
            // Subtracting depth ranks quicker wins higher and slower losses as less bad, e.g. a
            // win at depth 2 scores above one at depth 4.
            return INT_MAX - FFIARGame.Instance.depth;
        }
        else if(FFIARGame.Instance.currentState.winner == FFIARGame.Instance.GetOtherPlayer(player))
        {
            return -(INT_MAX - FFIARGame.Instance.depth);
        }
        else if(FFIARGame.Instance.currentState.numberOfPieces == FFIARGame.Instance.totalSize)
        {
            return 0;
        }
        else if(level == FFIARGame.Instance.depth)
        {
            // At the depth limit the score is player's score minus the opponent's.
            return FFIARGame.Instance.currentState.score[(int)player] - FFIARGame.Instance.currentState.score[(int)FFIARGame.Instance.GetOtherPlayer(player)];
        }
        
        int max = -INT_MAX;
        int currentAlpha = alpha;
        for(indexColumn = 0; indexColumn < FFIARGame.Instance.boardSizeX; indexColumn++)
        {
            // The cell at column * boardSizeY + boardSizeY - 1 is the top of that column, so a
            // filled one means the column is full.
            if(FFIARGame.Instance.currentState.board[FFIARGame.Instance.dropOrder[indexColumn] * FFIARGame.Instance.boardSizeY + FFIARGame.Instance.boardSizeY - 1] != (int)FFIARPlayers.NONE)
            {
                continue;
            }

            PushState();
            FFIARGame.Instance.DropPiece(FFIARGame.Instance.GetOtherPlayer(player), FFIARGame.Instance.dropOrder[indexColumn], false);
            int v = Evaluate(FFIARGame.Instance.GetOtherPlayer(player), level, -beta, -currentAlpha);
            
            if(v > max)
            {
                max = v;
                
                if(max > currentAlpha)
                {
                    currentAlpha = max;
                }
            }
            
            /* POP STATE */
            PopState();
            
            // Once the best reply beats beta the parent will not choose this line, so the
            // remaining columns are skipped.
            if(max > beta)
                break;
        }
        
        // Negated so the value is seen from the side of player, who moved into this position.
        return -max;
    }
}

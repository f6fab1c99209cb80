/*
 * Shared enums for difficulty, game mode and player. NONE, not zero, means "none". FFIARPlayers
 * values double as indices into RotatePlayers' marker array.
 */
using UnityEngine;

public enum FFIARDifficulty
{
    Easy = 4,
    Medium = 5,
    Hard = 6,
    Expert = 7
}

public enum FFIARGameMode
{
    PCvsPC = 0,
    OnePlayer = 1,
    TwoPlayers = 2,
    ThreePlayers = 3,
    FourPlayers = 4,
    NONE = 5,
    PEConnect = 6
}

public enum FFIARPlayers
{
    PC = 0,
    PlayerOne = 1,
    PlayerTwo = 2,
    PlayerThree = 3,
    PlayerFour = 4,
    PCMainMenu1 = 5,
    PCMainMenu2 = 6,
    NONE = 7,
    DRAW = 8
}

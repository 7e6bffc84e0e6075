using UnityEngine;

/// <summary>
/// Values are implicit ints 0 to 5, so reordering changes stored numbers.
/// </summary>
public enum GameFlowUse {PlayAgain, GoToMenu, GameWon, GameLost, Pause, Unpause};
/* 
 * "PlayAgain" when the player wants to play again.
 * "GoToMenu" when the player wants to go to the main menu.
 * "GameWon" when the player wins in the game.
 * "GameLost" when the player loses in the game.
 * "Pause" when the player pauses the game
 * "Unpause" when the player unpauses the game
 */

/*
 * Static relay for the end-of-game and pause buttons. Each method invokes its like-named On
 * delegate when something is attached, and otherwise does nothing. These events carry no data, and
 * they are separate from GameEvents.OnGameWon and OnGameLost, which carry the mission.
 */
using System;

/// <summary>
/// Game flow buttons (try again, menu, continue, pause) and who acts on them.
/// </summary>
public static class GameFlowEvents
{
    public static Action OnTryAgain;
    public static Action OnGoToMenu;
    public static Action OnGameWon;
    public static Action OnGameLost;
    public static Action OnPause;
    public static Action OnUnpause;

    public static void TryAgain()
    {
        if (OnTryAgain != null)
            OnTryAgain();
    }

    public static void GoToMenu()
    {
        if (OnGoToMenu != null)
            OnGoToMenu();
    }

    public static void GameWon()
    {
        if (OnGameWon != null)
            OnGameWon();
    }

    public static void GameLost()
    {
        if (OnGameLost != null)
            OnGameLost();
    }

    public static void Pause()
    {
        if (OnPause != null)
            OnPause();
    }

    public static void Unpause()
    {
        if (OnUnpause != null)
            OnUnpause();
    }
}

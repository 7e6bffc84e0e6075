using UnityEngine;

public class OpenLeaderboardUI : MonoBehaviour {

    private void OnClick()
    {
        if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
        }
        else
        {
            // If not connected, connect first and show leaderboards once the player connects.
            // Added once however often the button is clicked before the player connects.
            UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
            UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
            UM_GameServiceManager.instance.Connect();
        }
    }

    private void OnPlayerConnected()
    {
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        // Check the state again before showing leaderboards.
        if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
        }    
    }

    void OnDestroy()
    {
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
    }
}

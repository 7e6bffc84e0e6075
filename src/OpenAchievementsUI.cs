using UnityEngine;

public class OpenAchievementsUI : MonoBehaviour {

    private void OnClick()
    {
        if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.Instance.ShowAchievementsUI();
        }
        else
        {
            // If not connected, connect first and show achievements once the player connects.
            // Added once however often the button is clicked before the player connects.
            UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
            UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected; 
            UM_GameServiceManager.instance.Connect();
        }
        
    }

    private void OnPlayerConnected()
    {
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        // Check the state again before showing achievements.
        if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.Instance.ShowAchievementsUI();
        }
    }

    void OnDestroy()
    {
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
    }
}

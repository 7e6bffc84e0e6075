using UnityEngine;

/*Behavioural script that handles action for success and fail on level
 This script should be attached to a 2D collider for pc or button for mobile
 in success/fail screen. Drop down menu allows user to choose an action for the button
 to invoke.
 
 To add another type of action add a new GameFlowUse value and handle it in Action
 to invoke a different event. Create a new event for a given action and listen to it in your desired classes.
 */

public class GameFlowButton : MonoBehaviour
{
    //Drop down menu for actions
    public GameFlowUse UseAs;

    /// <summary>
    /// Unity calls this only when the object has a collider, which suits the PC setup.
    /// </summary>
    void OnMouseDown()
    {
        Action();
    }

    /// <summary>
    /// Used in case of mobile to make this operate on a button.
    /// Attach a button with this method to your button's on click
    /// and assign in the editor, very generic
    /// </summary>
    void OnClick()
    {
        Action();
    }

    //Handles performing correct method when button is pressed
    void Action()
    {
        // A UseAs value without a case here does nothing.
        switch (UseAs)
        {
            case GameFlowUse.PlayAgain:
                //All events should be handled inside the static class as a method.
                GameFlowEvents.TryAgain();
                break;
            case GameFlowUse.GoToMenu:
                GameFlowEvents.GoToMenu();
                break;
            case GameFlowUse.GameWon:
                GameFlowEvents.GameWon();
                break;
            case GameFlowUse.GameLost:
                GameFlowEvents.GameLost();
                break;
            case GameFlowUse.Pause:
                // A timeScale of 0 freezes scaled time and physics; it is set before the event so
                // listeners already see the paused state.
                Time.timeScale = 0;
                GameFlowEvents.Pause();
                break;
            case GameFlowUse.Unpause:
                // Normal speed is restored before Unpause is raised; other actions leave timeScale
                // as it was.
                Time.timeScale = 1;
                GameFlowEvents.Unpause();
                break;
        }
    }
}

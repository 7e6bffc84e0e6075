/*
 * On click, copies the shop controller's chosen plane and weapons into the assigned story data and
 * asks the event system to load the scene with it. It then updates play counters in player prefs
 * and sends them as design events. The two properties give the mission's coin and XP rewards as
 * text.
 */
using UnityEngine;
using Midelio;

public class StoryLevelButton : MonoBehaviour {

    public string SceneToLoad;
    public StoryDTO StoryDto;

    
    public string CoinsForWinning
    {
        get
        {
            return StoryDto.Coins.ToString();
        }
    }

    public string XpForWinning
    {
        get
        {
            return StoryDto.XP.ToString();
        }
    }

    /// <summary>
    /// Start A Mission with said configurations
    /// </summary>
    private void OnClick()
    {
        var shopController = ShopController.Instance;
        
        // Uses plane index 0 when no last valid plane has been saved.
        var currentPlane = shopController.Planes[PlayerPrefs.GetInt("LastValidPlane", 0)];

        StoryDto.Stats = currentPlane.Stats;
        StoryDto.Plane = shopController.GetCurrentPlanePrefab();

        // These are set after Stats is assigned, so the plane's stats cannot overwrite the weapon
        // choices.
        StoryDto.Stats.Missile = shopController._currentMissile;
        StoryDto.Stats.Gun = shopController._currentGun;
        StoryDto.Stats.Damage = shopController._currentGun.Damage;
        StoryDto.Stats.FireRate = shopController._currentGun.FireRate;
        
        GeneralEventSystem.Instance.LoadLevelWithConfig(SceneToLoad, StoryDto);

        // GA
        PlayerPrefs.SetString("LastPlayedLevel", string.Format("{0}:{1}", StoryDto.MapNumber, StoryDto.LevelNumber));
        // Try counter per level, keyed by map and level: map 2, level 3 reads Tries:2:3, and the
        // first try stores 1.
        var tries = PlayerPrefs.GetInt(string.Format("Tries:{0}:{1}", StoryDto.MapNumber, StoryDto.LevelNumber), 0);
        tries += 1;
        PlayerPrefs.SetInt(string.Format("Tries:{0}:{1}", StoryDto.MapNumber, StoryDto.LevelNumber), tries);

        PlayerPrefs.SetInt("TimesPlayed", PlayerPrefs.GetInt("TimesPlayed", 0) + 1);
        GA.API.Design.NewEvent("TimesPlayed", PlayerPrefs.GetInt("TimesPlayed", 0));

        GA.API.Design.NewEvent(string.Format("TRIES:{0}:{1}", StoryDto.MapNumber, StoryDto.LevelNumber), tries);
        GA.API.Design.NewEvent(string.Format("STARTED_LEVEL:{0}:{1}", StoryDto.MapNumber, StoryDto.LevelNumber));

    }

}

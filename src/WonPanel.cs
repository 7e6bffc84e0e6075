/*
 * Sets the won panel's XP and coin texts from a mission, stores both as pending rewards, shows the
 * panel and advances map progress.
 */
using UnityEngine;

public class WonPanel : MonoBehaviour
{
    [HideInInspector]
    public string AmountXp;
    [HideInInspector]
    public string AmountCoins;
    public int CoinPercentageOffset = 10;

    public void LoadInformation(MissionDTO dto)
    {
        AmountXp = string.Format("+{0}", dto.XP);
        PlayerPrefs.SetInt("XpPending", dto.XP);

        var rand = NGUITools.RandomRange(CoinPercentageOffset, 2*CoinPercentageOffset);
        // The mission must be a StoryDTO, or this cast throws.
        var sDto = (StoryDTO)dto;
        var coins = sDto.EnemyStats.Armor/2 * sDto.AmountOfEnemies;
        // Integer math: armor 10 and 4 enemies give 20 coins, and a 15 percent roll adds 3.
        var bonus = rand * coins / 100;
        var totalCoins = coins + bonus;
        if (sDto.MapNumber < 0)
            totalCoins = sDto.Coins;

        AmountCoins = string.Format("+{0}", totalCoins);
        PlayerPrefs.SetInt("CoinsPending", totalCoins);

        gameObject.SetActive(true);
        PlayerPrefs.SetInt("Map" + dto.MapNumber, dto.LevelNumber + 1);
        var mapTop = PlayerPrefs.GetInt("MapTop" + dto.MapNumber, 0);
        // MapTop only rises, so replaying an earlier level keeps the highest reached.
        if (mapTop <= dto.LevelNumber + 1)
            PlayerPrefs.SetInt("MapTop" + dto.MapNumber, dto.LevelNumber + 1);
    }
}

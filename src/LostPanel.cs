/*
 * Computes the coins earned for a lost or ended mission, stores them in PlayerPrefs as pending,
 * and then shows the panel.
 */
using UnityEngine;

public class LostPanel : MonoBehaviour {

	[HideInInspector]
	public string AmountCoins;

	public GameObject TryAgainButton;

	public UILabel Title;

	public void LoadInformation(MissionDTO dto, bool giveCoins, bool IsTimedMission)
	{
		// Converts the percentage to a fraction; for example, 25 gives 0.25.
		var ratio = (float)dto.PercentageWonIfLost / 100;
		// The dto must be a StoryDTO, or this cast throws.
		var story = (StoryDTO)dto;

		var amount = (story.EnemyStats.Armor / 2) * story.AmountOfEnemies;

		if(story.IsSurvivalMode)
		{
			amount = story.Coins;
			Title.text = "GAME ENDED";
		}

		// Survival mode pays the whole coin count; otherwise, an amount of 40 at ratio 0.25 pays
		// 10.
		var coins = story.IsSurvivalMode ? amount : ratio * amount;

		var finalAmount = (int)coins;
		
		if(!giveCoins)
		{
			finalAmount = 0;
		}
		
		AmountCoins = string.Format("+{0}", finalAmount);
		
		PlayerPrefs.SetInt("CoinsPending", (finalAmount));

		if(IsTimedMission)
		{
			Destroy(TryAgainButton);
		}
		
		gameObject.SetActive(true);
	}
}

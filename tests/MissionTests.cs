/*
 * Plays the Level scene through Play's helpers: Mission starts a run, ShootDownEnemy downs an
 * enemy, and Plane names the player's object, alongside command strings such as crash, press and
 * tap. The tests check payouts, progress saved to PlayerPrefs and to files under Dir, HUD counts
 * and the flow buttons. Their numbers trace back to Scenes: Mission gives 100 XP per level step
 * and 50 coins per enemy, enemies have 100 armor, and there are six spawn points.
 */
using System.IO;
using System.Linq;
using Midelio;
using UnityEngine;
using UnitySampleAssets.Vehicles.Aeroplane;
using Xunit;

public class MissionTests : Play
{
	[Fact]
	public void StoryButtonStartsTheMissionWithTheShopLoadoutAndCountsTries()
	{
		Start("Menu");
		StoryLevelButton button = Get<StoryLevelButton>("Mission0_0");
		// Mission0_0 has 2 enemies at level 0, which gives 100 * (0 + 1) = 100 XP and 50 * 2 = 100
		// coins.
		Assert.Equal("100", button.CoinsForWinning);
		Assert.Equal("100", button.XpForWinning);
		// A locked Falcon on show: the Hawk flies with its own stats.
		Do("call Shop NextPlane", "click Mission0_0", "wait 0.1");
		Assert.Equal("Level", Application.loadedLevelName);
		// 60 is the Hawk's speed stat, and the launcher carries the free Rocket with 50 damage and
		// int.MaxValue rounds.
		Assert.Equal(60, Get<AeroplaneController>(Plane).maxEnginePower);
		F3DMissileLauncher launcher = Get<F3DMissileLauncher>(Plane);
		Assert.Equal(50, launcher.damage);
		Assert.Equal(int.MaxValue, launcher.amount);
		// Tries are keyed by map and level, here Tries:0:0.
		Assert.Equal(1, PlayerPrefs.GetInt("Tries:0:0"));
		Assert.Equal(1, PlayerPrefs.GetInt("TimesPlayed"));
		Assert.Contains("[analytics] design STARTED_LEVEL:0:0", Printed);
	}

	[Fact]
	public void StoryMissionWonThreeSecondsAfterTheLastEnemyWithPayoutAndProgress()
	{
		// A fixed seed keeps the two enemy spawns repeatable.
		Random.seed = 3;
		Mission();
		GameObject[] enemies = Engine.FindAll("EnemyPlane(Clone)");
		Assert.Equal(2, enemies.Length);
		Assert.NotEqual(enemies[0].transform.position, enemies[1].transform.position);
		Assert.Equal(100, enemies[0].GetComponent<EnemyPlane>().Stats.Armor);
		Assert.Equal(10f, enemies[0].GetComponent<AIController>().SwitchTargetTimer);
		ShootDownEnemy();
		ShootDownEnemy();
		// The won panel appears about 3 seconds after the last kill: it is hidden at 2.9 seconds
		// and shown by 3.1.
		Do("wait 2.9");
		Assert.False(Find("WonPanel").activeSelf);
		Do("wait 0.2");
		WonPanel won = Get<WonPanel>("WonPanel");
		Assert.True(won.gameObject.activeSelf);
		Assert.Equal("+100", won.AmountXp);
		// The pending coins must match both the panel and, after Continue, the menu's inventory.
		int coins = PlayerPrefs.GetInt("CoinsPending");
		Assert.InRange(coins, 110, 120);
		Assert.Equal("+" + coins, won.AmountCoins);
		Assert.Equal(1, PlayerPrefs.GetInt("MapTop0"));
		Do("click Continue", "wait 0.1");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(coins.ToString(), Get<InventoryController>("Inventory").Coins);
	}

	[Fact]
	public void LostPanelPaysItsShareOnlyAfterAMinute()
	{
		Mission();
		// Crashing within the first minute pays nothing, even though the mission allows 25% on a
		// loss.
		Do("crash " + Plane + " Spawn0", "wait 3.1");
		Assert.True(Find("LostPanel").activeSelf);
		Assert.Equal("+0", Get<LostPanel>("LostPanel").AmountCoins);

		Mission();
		Do("wait 61", "crash " + Plane + " Spawn0", "wait 3.1");
		// A quarter of armor/2 * enemies: 25% of 100.
		Assert.Equal("+25", Get<LostPanel>("LostPanel").AmountCoins);
		Assert.Equal(25, PlayerPrefs.GetInt("CoinsPending"));
		Assert.NotNull(Find("LostPanel/TryAgain"));
	}

	[Fact]
	public void SurvivalWavesGrowAndPayPerKillUntilTheGameEnds()
	{
		PlayerPrefs.SetInt("MapTop0", 2);
		Mission("Survival0");
		Do("wait 1.1");
		Assert.Equal("WAVE: 1", Get<UILabel>("WaveStartTexts(Clone)/Wave").text);
		// Waves of 2, 3, 4 and 5 enemies, each on its own spawn point, which leaves 6 minus the
		// wave size in SpawnPositions.
		int[] sizes = { 2, 3, 4, 5 };
		for (int wave = 0; wave < sizes.Length; wave++)
		{
			while (Engine.FindAll("EnemyPlane(Clone)").Length == 0) Do("wait 0.5");
			Do("wait 0.1");
			GameObject[] enemies = Engine.FindAll("EnemyPlane(Clone)");
			Assert.Equal(sizes[wave], enemies.Length);
			Assert.Equal(sizes[wave], enemies.Select(e => e.transform.position).Distinct().Count());
			Assert.Equal(6 - sizes[wave], Get<StoryLevelController>("LevelController").SpawnPositions.Count);
			// The last wave of 5 is left alive, so only 2 + 3 + 4 kills count toward the payout.
			if (wave == sizes.Length - 1) break;
			for (int i = 0; i < sizes[wave]; i++) Do("call EnemyPlane(Clone) KillEnemy", "wait 0.02");
			if (wave == 0)
			{
				Do("wait 1.1");
				Assert.Equal("WAVE: 1\nCOMPLETED!", Get<UILabel>("WaveEndTexts(Clone)/Text").text);
			}
		}
		// Guns of the enemies spawned later leave the player's ammo alone.
		Assert.Equal("-", Get<InGameUIController>("Hud").AmmoLeft);
		Do("wait 45", "crash " + Plane + " Spawn0", "wait 3.1");
		LostPanel lost = Get<LostPanel>("LostPanel");
		Assert.Equal("GAME ENDED", lost.Title.text);
		// Nine kills at armor/2 = 50 coins each.
		Assert.Equal("+450", lost.AmountCoins);
	}

	[Fact]
	public void TimedMissionHasNoTryAgainAndPaysTheMissionCoins()
	{
		PlayerPrefs.SetInt("MapTop0", 1);
		Start("Menu");
		Assert.True(Find("Maps/Map0/Timed0").activeSelf);
		Do("click Timed0", "wait 0.1");
		// Clicking the timed mission marks it as played in the save before the run starts, and a
		// lost timed run has no TryAgain button.
		Assert.True(Serializer.LoadSerializableObjectFromFile<TimedMissions>(Dir + "/utm.dat").WasPlayed);
		Do("crash " + Plane + " Spawn0", "wait 3.1");
		Assert.True(Find("LostPanel").activeSelf);
		Assert.Null(Find("LostPanel/TryAgain"));

		// With the save removed, Mission starts Timed0 afresh, and shooting down its three enemies
		// pays the 500 coins set in Scenes.
		File.Delete(Dir + "/utm.dat");
		Mission("Timed0");
		ShootDownEnemy();
		ShootDownEnemy();
		ShootDownEnemy();
		Do("wait 3.1");
		Assert.Equal("+500", Get<WonPanel>("WonPanel").AmountCoins);
	}

	[Fact]
	public void HudShowsCountsSavesAmmoAndMissilesAndCountsKills()
	{
		// The save files give the Vulcan 40 rounds and the Hunter 3 missiles, and the prefs select
		// index 1 of each.
		File.WriteAllText(Dir + "/ug.dat", "[{\"Price\":0,\"Name\":\"Default\",\"Damage\":10,\"FireRate\":0.16,\"Amount\":2147483647},{\"Price\":100,\"AmountForPrice\":500,\"Name\":\"Vulcan\",\"Damage\":20,\"FireRate\":0.1,\"Amount\":40}]");
		File.WriteAllText(Dir + "/um.dat", "[{\"Name\":\"Rocket\",\"Damage\":50,\"Amount\":2147483647},{\"Name\":\"Hunter\",\"Damage\":150,\"Type\":1,\"Amount\":3}]");
		PlayerPrefs.SetInt("currentGun", 1);
		PlayerPrefs.SetInt("currentMissile", 1);
		Mission();
		InGameUIController hud = Get<InGameUIController>("Hud");
		Assert.Equal("40", hud.AmmoLeft);
		Assert.Equal("3", hud.MissilesLeft);
		Do("press SHOOT", "wait 0.5", "release SHOOT", "tap MISSILE", "wait 0.1");
		int ammo = int.Parse(hud.AmmoLeft);
		// Half a second of fire leaves 34 to 37 of the 40 rounds, and both the rounds left and the
		// missile count are written back to the save files.
		Assert.InRange(ammo, 34, 37);
		Assert.Equal("2", hud.MissilesLeft);
		Assert.Equal(ammo, Serializer.LoadSerializableObjectFromFile<Gun[]>(Dir + "/ug.dat")[1].Amount);
		Assert.Equal(2, Serializer.LoadSerializableObjectFromFile<Missile[]>(Dir + "/um.dat")[1].Amount);

		Do("call Hud SensitivityChanged 0.5");
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("Sensitivity"));
		// The slider value goes both to the Sensitivity pref and to the plane's maxRollAngle.
		Assert.Equal(0.5f, Get<AeroplaneUserControl2Axis>(Plane).maxRollAngle);

		UM_GameServiceManager.instance.Connect();
		Do("call EnemyPlane(Clone) KillEnemy", "wait 0.02");
		Assert.Equal(1, PlayerPrefs.GetInt("Kills"));
		Assert.Contains("[games] score 1 submitted to warfighter_topkills", Printed);
		// One of the two enemies has been killed, so one is left.
		Assert.Equal(1, hud._enemiesLeft);
		Do("crash " + Plane + " Spawn0", "wait 0.02");
		Assert.Equal(0f, Get<UIProgressBar>("ArmorBar").value);
	}

	[Fact]
	public void FlowButtonsPlayAgainPauseAndGoToMenu()
	{
		Mission();
		// The free Rocket's int.MaxValue count shows as -.
		Assert.Equal("-", Get<InGameUIController>("Hud").MissilesLeft);
		Do("click PauseButton", "wait 1");
		Assert.Equal(0f, Time.timeScale);
		float t = Time.time;
		Do("wait 1");
		// While paused the time scale is 0, so Time.time doesn't move over a further second of
		// waiting.
		Assert.Equal(t, Time.time);
		Do("click UnpauseButton", "wait 0.1");
		Assert.Equal(1f, Time.timeScale);
		// TryAgain reloads Level with the player, both enemies and a full missile count.
		Do("crash " + Plane + " Spawn0", "wait 3.1", "click TryAgain", "wait 0.1");
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.NotNull(Find(Plane));
		Assert.Equal(2, Engine.FindAll("EnemyPlane(Clone)").Length);
		Assert.Equal(int.MaxValue, Get<F3DMissileLauncher>(Plane).amount);
		Do("crash " + Plane + " Spawn0", "wait 3.1", "click LostMenu", "wait 0.1");
		Assert.Equal("Menu", Application.loadedLevelName);
	}
}

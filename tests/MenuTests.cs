/*
 * Exercises the Menu and Splash scenes that Scenes builds. Each test seeds PlayerPrefs or save
 * files under Dir and starts a scene with Start. It then drives the scene with Do command strings
 * such as click, call, wait and answer, and checks objects by their built names and the log text
 * in Printed. The tests cover map locking and played marks, timed missions and their ages, the
 * rate-us dialog, audio settings, game services, ads, push scheduling and small UI parts.
 */
using System;
using Midelio;
using UnityEngine;
using UnityEngine.Audio;
using UnitySampleAssets.Vehicles.Car;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void MapsBrowseLockAndMarkPlayedMissions()
	{
		// MapTop0 = 1 counts map 0's first mission as played: its Played mark shows, the next
		// mission is open, and survival stays hidden.
		PlayerPrefs.SetInt("MapTop0", 1);
		Start("Menu");
		MapController maps = Get<MapController>("Maps");
		Assert.Equal("COAST", maps.Title);
		Assert.Equal("Played", Get<UI2DSprite>("Mission0_0/Played").sprite2D.name);
		Assert.True(Find("Mission0_1").activeSelf);
		Assert.False(Find("Survival0").activeSelf);
		// Map 1 needs level 5, so it shows as locked, with the overlay on, the lock text, and no
		// mission of either map active; clicking one of its missions stays in Menu.
		Do("call Maps NextMap");
		Assert.Equal("DESERT", maps.Title);
		Assert.Equal("MapImage1", maps.Image.name);
		Assert.True(Find("Overlay").activeSelf);
		Assert.Equal("You need to have Captain (5) to access this region", maps.LockedText);
		Assert.False(Find("Mission0_0").activeSelf);
		Assert.False(Find("Mission1_0").activeSelf);
		Do("click Mission1_0", "wait 0.1");
		Assert.Equal("Menu", Application.loadedLevelName);
		Do("call Maps NextMap", "call Maps PreviousMap");
		Assert.Equal("COAST", maps.Title);
		Assert.False(Find("Overlay").activeSelf);
		// A player at map 1's level starts on it, and new timed missions land on either map.
		PlayerPrefs.SetInt("UL_CurrentLevel", 5);
		Start("Menu");
		Assert.Equal("DESERT", Get<MapController>("Maps").Title);
		Assert.True(Find("Mission1_0").activeSelf);
		bool[] landed = new bool[2];
		// Each pass saves a 40-hour-old timed mission, old enough to be replaced, and starts Menu
		// with another seed; across the eight seeds the new mission must land on both map 0 and
		// map 1.
		for (int seed = 0; seed < 8; seed++)
		{
			Serializer.SaveSerializableObjectToFile(new TimedMissions { Date = DateTime.Now.AddHours(-40), MissionNumber = 1 }, Dir + "/utm.dat");
			UnityEngine.Random.seed = seed;
			Start("Menu");
			landed[Serializer.LoadSerializableObjectFromFile<TimedMissions>(Dir + "/utm.dat").MapIndex] = true;
		}
		Assert.Equal(new[] { true, true }, landed);
	}

	[Fact]
	public void AllMissionsPlayedShowSurvivalTheAchievementAndRateUs()
	{
		// MapTop0 = 2 marks both map 0 missions as played, which opens survival and asks the
		// rate-us question.
		PlayerPrefs.SetInt("MapTop0", 2);
		Start("Menu");
		Assert.True(Find("Survival0").activeSelf);
		Assert.Contains("Are you enjoying the game so far?", Printed);
		Do("answer NO");
		Assert.Contains("Note from the developer", Printed);
		Do("answer RATED");
		Assert.Contains("[mail] to feedback@game-studio.example", Printed);
		Assert.Equal(0, PlayerPrefs.GetInt("ShowRatePopup", 1));
		UM_GameServiceManager.instance.Connect();
		Do("call Maps NextMap", "call Maps PreviousMap");
		Assert.Contains("[games] achievement AchievMap0 unlocked", Printed);
	}

	[Fact]
	public void RateUsYesOpensTheRatePopupAndRemindKeepsAsking()
	{
		PlayerPrefs.SetInt("MapTop0", 2);
		Start("Menu");
		Do("answer YES");
		Assert.Contains("Rate this app!", Printed);
		// REMIND leaves ShowRatePopup at 1, so the next start asks again; RATED sets it to 0, and
		// after that no dialog opens.
		Do("answer REMIND");
		Assert.Equal(1, PlayerPrefs.GetInt("ShowRatePopup", 1));
		Start("Menu");
		Do("answer YES", "answer RATED");
		Assert.Contains("[device] opens https://play.google.com/store/apps/details?id=com.example.flightgame", Printed);
		Assert.Equal(0, PlayerPrefs.GetInt("ShowRatePopup", 1));
		Start("Menu");
		Do("answer YES");
		Assert.Contains("[dialog] no dialog open", Printed);
	}

	[Fact]
	public void TimedMissionCountsDownFrom24HoursOnceTheFirstMissionIsPlayed()
	{
		Start("Menu");
		// With nothing played the timed mission is hidden; once a mission is played, a new timed
		// mission is saved as number 1 with 24 hours less a second left.
		Assert.False(Find("Timed0").activeSelf);
		PlayerPrefs.SetInt("MapTop0", 1);
		Start("Menu");
		Assert.True(Find("Timed0").activeSelf);
		Assert.Equal("23:59:59", Get<Midelio.Timer>("Timed0/Timer").TimeLeft);
		Assert.Equal(1, Serializer.LoadSerializableObjectFromFile<TimedMissions>(Dir + "/utm.dat").MissionNumber);
	}

	[Theory]
	[InlineData(20, true, 1)]
	[InlineData(30, false, 1)]
	[InlineData(40, true, 2)]
	public void TimedMissionAges(int hoursOld, bool shown, int missionNumber)
	{
		PlayerPrefs.SetInt("MapTop0", 1);
		Serializer.SaveSerializableObjectToFile(new TimedMissions { Date = DateTime.Now.AddHours(-hoursOld), MissionNumber = 1 }, Dir + "/utm.dat");
		Start("Menu");
		Assert.Equal(shown, Find("Timed0").activeSelf);
		TimedMissions tm = Serializer.LoadSerializableObjectFromFile<TimedMissions>(Dir + "/utm.dat");
		Assert.Equal(missionNumber, tm.MissionNumber);
		if (shown) Assert.StartsWith(hoursOld < 24 ? "03:59" : "23:59", Get<Midelio.Timer>("Timed0/Timer").TimeLeft);
	}

	[Fact]
	public void AudioSettingsToggleSaveAndApply()
	{
		// With music saved as off, MusicVol starts at -80 while SFXVol stays at 0; the toggles
		// below swap both values.
		PlayerPrefs.SetInt(Preferences.PREF_MUSIC_ON, 0);
		Start("Splash");
		AudioMixer mixer = Get<AudioManagerController>("AudioManager").MasterMixer;
		float music, sfx;
		mixer.GetFloat("MusicVol", out music);
		mixer.GetFloat("SFXVol", out sfx);
		Assert.Equal(-80f, music);
		Assert.Equal(0f, sfx);
		Do("wait 3.1");
		// Split returns one more piece than there are matches, so Length - 1 counts the theme
		// plays.
		Assert.Equal(2, Printed.Split("[audio] SceneMusic plays Theme").Length - 1);
		PlayerPrefs.SetInt("TutorialShow", 1);
		// The 3.1 + 3 = 6.1 seconds in total pass the splash's 6-second wait before the toggles
		// are clicked.
		Do("wait 3");
		Do("click MusicToggle", "click SoundToggle", "click ButtonSound");
		Assert.Equal(1, PlayerPrefs.GetInt(Preferences.PREF_MUSIC_ON));
		Assert.Equal(0, PlayerPrefs.GetInt(Preferences.PREF_SOUND_ON));
		mixer.GetFloat("MusicVol", out music);
		mixer.GetFloat("SFXVol", out sfx);
		Assert.Equal(0f, music);
		Assert.Equal(-80f, sfx);
		Assert.Contains("[audio] ButtonSound one shot click", Printed);
	}

	[Fact]
	public void GameServiceScreensConnectFirstWhenNeeded()
	{
		Start("Menu");
		Do("click Achievements");
		Assert.Contains("[games] player signed in", Printed);
		Assert.Contains("[games] achievements shown", Printed);
		Do("click Leaderboard");
		Assert.Contains("[games] leaderboards shown", Printed);
		// A later sign-in from the other button opens no screen left over from an earlier one.
		Start("Menu");
		Do("click Leaderboard");
		Start("Menu");
		Do("click Achievements");
		// A Split length of 3 means exactly two of each screen: one from the first start and one
		// from that screen's own button later, with none from the other button's sign-in.
		Assert.Equal(3, Printed.Split("[games] achievements shown").Length);
		Assert.Equal(3, Printed.Split("[games] leaderboards shown").Length);
	}

	[Fact]
	public void AdsShowUnlessSomethingWasBoughtAndSkipTheFirstInterstitial()
	{
		Start("Menu");
		Assert.Contains("shown at LowerCenter (SMART_BANNER)", Printed);
		Assert.DoesNotContain("interstitial", Printed);
		Do("click Offerwall");
		Assert.Contains("[offerwall] shown", Printed);
		Assert.Contains("[analytics] design FreeCoins:OfferwallOpen", Printed);
		PlayerPrefs.SetInt("BoughtSomething", 1);
		// Clears the captured output so the checks below see only the second start.
		Out.GetStringBuilder().Clear();
		Start("Menu");
		Assert.Contains("[ads] interstitial shown (tag Map)", Printed);
		Assert.DoesNotContain("shown at LowerCenter", Printed);
	}

	[Fact]
	public void PushIdSavedAndPushScheduledHoursAhead()
	{
		// Sending before Menu has run prints nothing; after Menu a PushId is saved and used as the
		// target.
		SendPushRequest.SendPush("Fuel", "Come back", 3);
		Assert.DoesNotContain("[push]", Printed);
		Start("Menu");
		string id = PlayerPrefs.GetString("PushId");
		Assert.NotEmpty(id);
		SendPushRequest.SendPush("Fuel", "Come back", 3);
		// 3 * 60 * 60 = 10800 seconds, or three hours ahead in UTC; the expected text is cut at
		// its last colon so the seconds may differ.
		string at = DateTime.Now.ToUniversalTime().AddSeconds(3 * 60 * 60).ToString("U");
		Assert.Contains("[push] \"Fuel\" to " + id + " at " + at.Substring(0, at.LastIndexOf(':')), Printed);
	}

	[Fact]
	public void SmallUiParts()
	{
		Start("Menu");
		Do("click SpriteToggle");
		Assert.Equal("ButtonOffNormal", Get<UIButton>("SpriteToggle").normalSprite2D.name);
		Do("click SpriteToggle");
		Assert.Equal("ButtonPressed", Get<UIButton>("SpriteToggle").pressedSprite2D.name);
		Do("call ExtrasButton SetActive true");
		Assert.True(Find("Extras").activeSelf);
		// At 0.2 s into the 0.5 s fade from 0 the alpha must be between 0.3 and 0.5, and 0.02 s
		// after a second click it must be below 0.1.
		Do("click InfoButton", "wait 0.2");
		Assert.InRange(Get<TweenAlpha>("InfoPanel").value, 0.3f, 0.5f);
		Do("click InfoButton", "wait 0.02");
		Assert.True(Get<TweenAlpha>("InfoPanel").value < 0.1f);
		Do("click StoreLink");
		Assert.Contains("[device] opens market://details?id=com.example.flightgame", Printed);
		Do("call Car set_BrakeInput 1", "wait 0.02");
		Assert.True(Get<Renderer>("Car/BrakeLight").enabled);
		Do("call Car set_BrakeInput 0", "wait 0.02");
		Assert.False(Get<Renderer>("Car/BrakeLight").enabled);

		GameObject arrow = new GameObject("Arrow");
		arrow.AddComponent<UnityEngine.UI.Image>();
		Arrow a = new Arrow(arrow, new GameObject("Target"), new Sprite { name = "On" }, new Sprite { name = "Off" });
		a.SetOffScreen();
		Assert.Equal("Off", a._img.sprite.name);
		a.SetOnScreen();
		Assert.Equal("On", a._img.sprite.name);
	}

	[Fact]
	public void EnergyBarLosesOneUnitAClick()
	{
		Start("Menu");
		// Two clicks take bar 0 from 5 to 3 and leave bar 1 at 5; five more clicks would reach -2,
		// but the bar stops at 0.
		Do("click EnergyButton", "click EnergyButton");
		Assert.Equal(3, Get<EnergyBar>("EnergyBar0").valueCurrent);
		Assert.Equal(5, Get<EnergyBar>("EnergyBar1").valueCurrent);
		for (int i = 0; i < 5; i++) Do("click EnergyButton");
		Assert.Equal(0, Get<EnergyBar>("EnergyBar0").valueCurrent);
	}
}

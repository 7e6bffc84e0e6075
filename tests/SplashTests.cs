/*
 * Checks the flow between levels: the splash and what follows it, the tutorial zones and reload
 * after death, and the training mission's rings and fuel. The tests are driven through Play's
 * Start, Mission and Do, as in the flight tests. A TutorialShow value set before Start decides
 * whether the splash leads to the tutorial or the menu. GameEvents handlers are added just around
 * the commands whose win or loss they catch, and removed right after.
 */
using UnityEngine;
using Xunit;

public class SplashTests : Play
{
	[Fact]
	public void LogoFadesAtAThirdThenFirstLaunchGoesToTutorialUnderTheCover()
	{
		Start();
		Do("wait 2.2");
		Assert.True(Get<TweenAlpha>("Logo").value < 1f);
		Do("wait 3.6");
		Assert.Equal("Splash", Application.loadedLevelName);
		while (Application.loadedLevelName == "Splash") Do("wait 0.02");
		Assert.Equal("Tutorial", Application.loadedLevelName);
		// The cover is shown on the first frame of the new level and hidden on the next.
		Assert.True(Find("AudioManager/LoadingCover/Cover").activeSelf);
		Do("wait 0.02");
		Assert.False(Find("AudioManager/LoadingCover/Cover").activeSelf);
	}

	[Fact]
	public void LaterLaunchesGoToMenu()
	{
		PlayerPrefs.SetInt("TutorialShow", 1);
		Start();
		Do("wait 6.1");
		Assert.Equal("Menu", Application.loadedLevelName);
	}
}

public class TutorialTrainingTests : Play
{
	[Fact]
	public void TutorialZonesShowTheControlsFromTheirStepAndDeathReloads()
	{
		Start("Tutorial");
		// Reaching Zone2 before Zone1 still turns Zone2 off but draws no controls. Zone1 then
		// draws the brake and shoot buttons.
		Do("hit Zone2 PlayerPlane", "wait 0.02");
		Assert.False(Find("Zone2").activeSelf);
		Assert.Empty(Engine.Drawn);
		Do("hit Zone1 PlayerPlane", "wait 0.02");
		Assert.Equal(new[] { "BrakeButton", "ShootButton" }, Engine.Drawn);
		// The crashed plane is gone at 1.9 s, and by 2.1 s the level has reloaded with the plane
		// and Zone1 back.
		Do("crash PlayerPlane Ground", "wait 1.9");
		Assert.Null(Find("PlayerPlane"));
		Do("wait 0.2");
		Assert.NotNull(Find("PlayerPlane"));
		Assert.True(Find("Zone1").activeSelf);
		Do("click MenuButton", "wait 0.1");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void TrainingRingsScoreToTheWin()
	{
		Mission("TrainingButton");
		TrainingController training = Get<TrainingController>("TrainingController");
		Assert.Equal("0/3", training.Score);
		// Hitting the same ring twice scores once, because the first hit turns the ring off.
		Do("hit Ring1 " + Plane, "hit Ring1 " + Plane);
		Assert.Equal("1/3", training.Score);
		Assert.False(Find("Ring1").activeSelf);
		MissionDTO won = null;
		System.Action<MissionDTO> onWon = dto => won = dto;
		GameEvents.OnGameWon += onWon;
		Do("hit Ring2 " + Plane, "hit Ring3 " + Plane);
		GameEvents.OnGameWon -= onWon;
		Assert.IsType<TrainingLevelDTO>(won);
		Do("wait 25");
		Assert.False(Get<UnitySampleAssets.Vehicles.Aeroplane.AeroplaneController>(Plane).Immobilized);
	}

	[Fact]
	public void TrainingFuelDrainsFromTakeoffAndIsLostWhenEmpty()
	{
		Mission("TrainingButton");
		TrainingController training = Get<TrainingController>("TrainingController");
		Do("wait 2.5");
		// Fuel stays full at 2.5 s, is 0.7 by 8.1 s, and runs out before 26.1 s, which loses the
		// game once and immobilizes the plane.
		Assert.Equal(1f, training.CurrentFuelAmount);
		Do("wait 5.6");
		Assert.Equal(0.7f, training.CurrentFuelAmount, 3);
		int lost = 0;
		System.Action<MissionDTO> onLost = dto => lost++;
		GameEvents.OnGameLost += onLost;
		Do("wait 18");
		GameEvents.OnGameLost -= onLost;
		Assert.Equal(1, lost);
		Assert.True(Get<UnitySampleAssets.Vehicles.Aeroplane.AeroplaneController>(Plane).Immobilized);
	}
}

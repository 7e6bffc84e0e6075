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

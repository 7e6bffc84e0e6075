/*
 * Flies the first story mission through typed commands and checks several things: climb and roll,
 * the sprint boost, the machine gun's rate and overheat, the fallback from an empty gun, combat
 * damage, enemy AI and the on-screen buttons. Each test enters the level through Play's Mission or
 * Start, then advances game time with Do commands such as wait, press, hit and crash. It reads
 * component state through Get and Find, and counts spawned copies with Engine.FindAll. Saved data
 * and mission DTO fields are changed before the mission button is clicked so the level picks them
 * up.
 */
using System.IO;
using UnitySampleAssets.Vehicles.Aeroplane;
using UnityEngine;
using Xunit;

public class FlightTests : Play
{
	[Fact]
	public void TakeoffClimbsThenTiltSteersAndTheSpeedBarMoves()
	{
		Mission();
		Do("tilt 1 0", "wait 1");
		AeroplaneController plane = Get<AeroplaneController>(Plane);
		Assert.True(Get<AeroplaneUserControl2Axis>(Plane).IsTakingOff);
		// One second after the tilt, the plane is already above the ground but still taking off,
		// and its roll stays at zero. By 3.5 s takeoff has ended and the roll follows the tilt.
		Assert.Equal(0f, plane.RollAngle);
		Assert.True(Find(Plane).transform.position.y > 0);
		Do("wait 2.5");
		Assert.False(Get<AeroplaneUserControl2Axis>(Plane).IsTakingOff);
		Assert.True(plane.RollAngle > 0);
		Assert.InRange(Get<UI2DSprite>("SpeedBar").fillAmount, 0.05f, 0.5f);
	}

	[Fact]
	public void SprintWidensTheViewThenCoolsDown()
	{
		Mission();
		Do("press SPRINT", "wait 2");
		Assert.True(Get<Camera>("Camera").fieldOfView > 70);
		Assert.Equal(120, Get<AeroplaneController>(Plane).maxEnginePower);
		// After 2 s of sprint, the view is wider than 70 and the engine power is doubled to 120.
		// By 4.2 s the boost is over, its cooldown flag is 1 and the power is back to 60. By 8.4 s
		// the cooldown has cleared and the view is back under 61.
		Do("wait 2.2");
		InGameUIController hud = Get<InGameUIController>("Hud");
		Assert.Equal(1f, hud.BoostIsOnCdwn);
		Assert.Equal(60, Get<AeroplaneController>(Plane).maxEnginePower);
		Do("wait 4.2");
		Assert.Equal(0f, hud.BoostIsOnCdwn);
		Assert.True(Get<Camera>("Camera").fieldOfView < 61);
	}

	[Fact]
	public void HoldingFireShootsPairsAtTheRateUntilTheGunOverheats()
	{
		Mission();
		Do("press SHOOT", "wait 1");
		// 0.16 s between pairs: six pairs in a second.
		Assert.InRange(Engine.FindAll("Bullet(Clone)").Length, 10, 14);
		InGameUIController hud = Get<InGameUIController>("Hud");
		// One second of holding fire puts the heat between 0.2 and 0.3, so about four seconds of
		// firing overheats the gun.
		Assert.InRange(hud.MachineHeat, 0.2f, 0.3f);
		Do("wait 3.1");
		Assert.Equal(1f, hud.MachineGunIsOnCdwn);
		int fired = Engine.FindAll("Bullet(Clone)").Length;
		Do("wait 1");
		// The count drops because the overheated gun adds no new pairs while earlier bullets leave
		// the scene.
		Assert.True(Engine.FindAll("Bullet(Clone)").Length < fired);
		Do("wait 3.2");
		Assert.Equal(0f, hud.MachineGunIsOnCdwn);
		Assert.Equal("-", hud.AmmoLeft);
	}

	[Fact]
	public void EmptyGunFallsBackToTheDefault()
	{
		// Gun 1 holds only two rounds, so it is empty after its first shots, and the game must set
		// currentGun back to 0. Gun 0 is the default, with int.MaxValue rounds.
		File.WriteAllText(Dir + "/ug.dat", "[{\"Name\":\"Default\",\"Damage\":10,\"FireRate\":0.16,\"Amount\":2147483647},{\"Name\":\"Vulcan\",\"Damage\":20,\"FireRate\":0.1,\"Amount\":2}]");
		File.WriteAllText(Dir + "/um.dat", "[{\"Name\":\"Rocket\",\"Damage\":50,\"Amount\":2147483647}]");
		PlayerPrefs.SetInt("currentGun", 1);
		Mission();
		GunController gun = Get<GunController>(Plane);
		Do("press SHOOT", "wait 0.5");
		Assert.Equal(0, PlayerPrefs.GetInt("currentGun", -1));
		Assert.Equal(0.16f, gun.FireRate);
		Assert.Equal(10, gun.Bullet.GetComponent<Bullet>().Damage);
		// The pool hands back the copies fired at 20; they hit for 10 now.
		Do("wait 2.1", "press SHOOT", "wait 0.3");
		Assert.Equal("-", Get<InGameUIController>("Hud").AmmoLeft);
		Assert.All(Engine.FindAll("Bullet(Clone)"), b => Assert.Equal(10, b.GetComponent<Bullet>().Damage));
	}

	[Fact]
	public void BulletsDownEnemiesAndEnemyBulletsHurtThePlayer()
	{
		Start("Menu");
		// The DTO behind the button is edited before the click, so the mission spawns enemies that
		// always chase.
		Get<StoryLevelButton>("Mission0_0").StoryDto.EnemyChasingProbability = 1f;
		Do("click Mission0_0", "wait 0.1", "press SHOOT", "wait 0.3", "release SHOOT");
		// Nine bullet hits leave both enemies in the scene; the tenth hit downs one and spawns an
		// explosion.
		for (int i = 0; i < 9; i++) Do("hit EnemyPlane(Clone) Bullet(Clone)");
		Do("wait 0.02");
		Assert.Equal(2, Engine.FindAll("EnemyPlane(Clone)").Length);
		Do("hit EnemyPlane(Clone) Bullet(Clone)", "wait 0.02");
		Assert.Single(Engine.FindAll("EnemyPlane(Clone)"));
		Assert.NotNull(Find("Explosion(Clone)"));
		Assert.Equal(1, Get<InGameUIController>("Hud")._enemiesLeft);

		Do("wait 11", "hit " + Plane + " EnemyBullet(Clone)");
		// One enemy bullet takes the armor bar from 1 to 0.95 and plays the hit sound and a hit
		// effect.
		Assert.Equal(0.95f, Get<UIProgressBar>("ArmorBar").value, 3);
		Assert.Contains("[audio] HitSound one shot hit", Printed);
		Assert.True(Get<ParticleSystem>(Plane + "/HitFX0").isPlaying || Get<ParticleSystem>(Plane + "/HitFX1").isPlaying);
		Do("crash " + Plane + " EnemyPlane(Clone)", "wait 0.02");
		Assert.Null(Find(Plane));
	}

	[Fact]
	public void ChasingEnemiesFireAtThePlayerWithTheirOwnGun()
	{
		Start("Menu");
		StoryDTO dto = Get<StoryLevelButton>("Mission0_0").StoryDto;
		dto.EnemyChasingProbability = 1f;
		dto.EnemyChasingTime = 0.5f;
		Do("click Mission0_0", "wait 0.1");
		AeroplaneAiControl ai = Get<AeroplaneAiControl>("EnemyPlane(Clone)");
		Do("wait 1.6");
		// With a chasing time of 0.5 s, the enemy has switched its target to the player by 1.7 s.
		Assert.Equal(Find(Plane).transform, ai.Target);
		Do("wait 1");
		Assert.NotEmpty(Engine.FindAll("EnemyBullet(Clone)"));
		Assert.Equal("-", Get<InGameUIController>("Hud").AmmoLeft);
		Assert.Equal(-1, PlayerPrefs.GetInt("currentGun", -1));
		// Twelve seconds after the player crashes, no enemy bullets are left in the scene.
		Do("crash " + Plane + " Spawn0", "wait 12");
		Assert.Empty(Engine.FindAll("EnemyBullet(Clone)"));
	}

	[Fact]
	public void EnemiesThatDontChaseFlyTheCircuit()
	{
		Start("Menu");
		Get<StoryLevelButton>("Mission0_0").StoryDto.EnemyChasingProbability = 0f;
		Do("click Mission0_0", "wait 0.1");
		Do("wait 11.2");
		// An enemy that does not chase keeps steering at its own WaypointTarget child, even after
		// 11.3 s, and never fires.
		Assert.Equal(Find("EnemyPlane(Clone)/WaypointTarget").transform, Get<AeroplaneAiControl>("EnemyPlane(Clone)").Target);
		Assert.Empty(Engine.FindAll("EnemyBullet(Clone)"));
	}

	[Fact]
	public void OnScreenButtonsShootThroughTheHeatAndBrakeWhileHeld()
	{
		Mission();
		// The 3.1 s wait lets takeoff finish first. A touch at x 1100 then holds fire, and the gun
		// heats and overheats as it does from the keyboard.
		Do("wait 3.1", "touch 1100 100", "wait 1");
		Assert.NotEmpty(Engine.FindAll("Bullet(Clone)"));
		InGameUIController hud = Get<InGameUIController>("Hud");
		Assert.InRange(hud.MachineHeat, 0.2f, 0.3f);
		Do("wait 3.1");
		Assert.Equal(1f, hud.MachineGunIsOnCdwn);
		int fired = Engine.FindAll("Bullet(Clone)").Length;
		Do("wait 1");
		Assert.True(Engine.FindAll("Bullet(Clone)").Length < fired);
		AeroplaneController plane = Get<AeroplaneController>(Plane);
		// A touch at x 100 holds the air brakes, and they release once the touch ends.
		Do("touch 100 100", "wait 0.5");
		Assert.True(plane.AirBrakes);
		Do("untouch", "wait 0.1");
		Assert.False(plane.AirBrakes);
		Do("press BREAK", "wait 0.5");
		Assert.True(plane.AirBrakes);
		// Calling Press on BrakeButton keeps the brakes on without a held key.
		Do("release BREAK", "call BrakeButton Press", "wait 0.5");
		Assert.True(plane.AirBrakes);
		// Once the cooldown is over, one click on ShootButton fires exactly one pair.
		Do("wait 3.5", "click ShootButton", "wait 0.02");
		Assert.Equal(2, Engine.FindAll("Bullet(Clone)").Length);
	}
}

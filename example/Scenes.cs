// The host's part of the scene files, which are not written: builds in code the prefabs and the objects each
// level holds (components and their inspector values). Art is a blank placeholder with a name.
using System;
using System.Collections.Generic;
using AudioManagerInternal;
using Midelio;
using UnityEngine;
using UnityEngine.Audio;
using UnitySampleAssets.CrossPlatformInput;
using UnitySampleAssets.Utility;
using UnitySampleAssets.Vehicles.Aeroplane;
using UnitySampleAssets.Vehicles.Car;

/// <summary>
/// Builds every scene in code: Register hands BuildPrefabs to Engine and then registers one builder
/// per level name, and each builder makes that scene's objects, adds their components and fills in
/// their fields. BuildPrefabs fills the static prefab fields (bullets, missile, explosion, enemy,
/// wave texts and the plane grids), and the level builders only read them, so it must have run
/// before any level is built. Small helpers keep the builders short: Make, Add and Prefab create
/// objects, and Stats, Gun, Missile and Mission create values. Object names matter, because the
/// tests find objects by paths such as Mission0_0/Played or Car/BrakeLight.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Prefabs shared across levels: BuildPrefabs sets them once, and afterwards the level builders
	/// and plane helpers only read them.
	/// </summary>
	static GameObject bullet, enemyBullet, missile, explosion, enemy, waveStart, waveEnd;
	/// <summary>
	/// Indexed [plane][skin], with three planes of two skins each; playerPlanes holds the flyable
	/// prefabs and displayModels the shop models with the _Model suffix.
	/// </summary>
	static GameObject[][] playerPlanes, displayModels;
	/// <summary>
	/// Index order ties these names to the plane grids, the shop entries and the per-plane store
	/// products; planeNames[p] + "_" + s names each prefab, so Hawk_0 is skin 0 of plane 0.
	/// </summary>
	static string[] planeNames = { "Hawk", "Falcon", "Eagle" };
	static int[] planePrices = { 0, 1500, 5000 };

	public static void Register(string serverUrl)
	{
		// Prefabs are registered before the levels because every level builder reads the fields
		// BuildPrefabs fills.
		Engine.Build(BuildPrefabs);
		Engine.RegisterLevel("Splash", Splash);
		Engine.RegisterLevel("Tutorial", Tutorial);
		// Menu needs the server address, so its builder is a lambda that captures serverUrl; the
		// other builders take no arguments and go in as method groups.
		Engine.RegisterLevel("Menu", () => Menu(serverUrl));
		Engine.RegisterLevel("Level", Level);
		Engine.RegisterLevel("Training", Training);
	}

	static T Sprite<T>(string name) where T : UnityEngine.Object, new() { return new T { name = name }; }

	static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		// worldPositionStays is false, so a localPosition set afterwards is measured from the
		// parent, which the gun muzzles rely on.
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component { return Make(name, parent).AddComponent<T>(); }

	static GameObject Prefab(string name, string tag)
	{
		GameObject go = Engine.Prefab(name);
		go.tag = tag;
		go.AddComponent<Collider>();
		return go;
	}

	static GameObject BulletPrefab(string name, string tag, float speed)
	{
		GameObject go = Prefab(name, tag);
		go.AddComponent<Rigidbody>();
		Bullet b = go.AddComponent<Bullet>();
		b.Damage = 10; b.Speed = speed; b.AutoDestroyTime = 2f;
		return go;
	}

	static void BuildPrefabs()
	{
		// Order matters here: Guns and PlayerPlane read bullet, enemyBullet, missile and explosion
		// from the static fields, so these must be built before the enemy and the player planes.
		bullet = BulletPrefab("Bullet", "Bullet", 300);
		enemyBullet = BulletPrefab("EnemyBullet", "EnemyBullet", 300);
		// The missile shares the player bullet's Bullet tag and has speed 0; its lifetime then
		// goes from the default 2 seconds up to 5.
		missile = BulletPrefab("Missile", "Bullet", 0);
		missile.GetComponent<Bullet>().AutoDestroyTime = 5f;
		missile.AddComponent<F3DMissile>();
		explosion = Prefab("Explosion", "Untagged");
		explosion.AddComponent<ParticleSystem>();

		enemy = Prefab("EnemyPlane", "Enemy");
		// The enemy fires enemyBullet, so that prefab must already exist; IsUser false marks this
		// gun as one the player doesn't use.
		GunController gun = Guns(enemy, enemyBullet);
		gun.IsUser = false;
		enemy.AddComponent<AeroplaneController>();
		enemy.AddComponent<AeroplaneAiControl>();
		WaypointProgressTracker tracker = enemy.AddComponent<WaypointProgressTracker>();
		// The waypoint target is a child of the enemy, and this same transform goes to both the
		// tracker and the AIController.
		tracker.target = Make("WaypointTarget", enemy.transform).transform;
		enemy.AddComponent<AIController>().CircuitTransform = tracker.target;
		EnemyPlane ep = enemy.AddComponent<EnemyPlane>();
		ep.ExplotionFX = explosion;

		waveStart = Engine.Prefab("WaveStartTexts");
		Add<UILabel>("Wave", waveStart.transform);
		waveEnd = Engine.Prefab("WaveEndTexts");
		Add<UILabel>("Text", waveEnd.transform);

		playerPlanes = new GameObject[3][];
		displayModels = new GameObject[3][];
		// Builds 3 x 2 prefabs; for plane 1, skin 0, the playable prefab is Falcon_0, tagged
		// Player, and its shop model is Falcon_0_Model.
		for (int p = 0; p < 3; p++)
		{
			playerPlanes[p] = new GameObject[2];
			displayModels[p] = new GameObject[2];
			for (int s = 0; s < 2; s++)
			{
				string name = planeNames[p] + "_" + s;
				playerPlanes[p][s] = PlayerPlane(Prefab(name, "Player"));
				displayModels[p][s] = Engine.Prefab(name + "_Model");
			}
		}
	}

	static GunController Guns(GameObject plane, GameObject bulletPrefab)
	{
		// Two child muzzles sit 2 units left and right of centre and 1 unit forward, in the
		// plane's local space.
		GunController gun = plane.AddComponent<GunController>();
		gun.Bullet = bulletPrefab;
		gun.LeftGun = Make("LeftGun", plane.transform).transform;
		gun.RightGun = Make("RightGun", plane.transform).transform;
		gun.LeftGun.localPosition = new Vector3(-2, 0, 1);
		gun.RightGun.localPosition = new Vector3(2, 0, 1);
		return gun;
	}

	/// <summary>
	/// Turns an object that already has its tag and Collider into a flyable player plane. It adds
	/// flight and two-axis input, guns that fire the player bullet, and a launcher for the missile
	/// prefab. It also adds a PlayerPlane with the explosion, two hit effects and a hit sound on a
	/// one-second clip. It is used for the prefabs and also for the Tutorial's scene plane.
	/// </summary>
	static GameObject PlayerPlane(GameObject plane)
	{
		plane.AddComponent<AeroplaneController>();
		plane.AddComponent<AeroplaneUserControl2Axis>();
		Guns(plane, bullet);
		plane.AddComponent<F3DMissileLauncher>().missilePrefab = missile.transform;
		PlayerPlane pp = plane.AddComponent<PlayerPlane>();
		pp.Explotion = explosion;
		pp.HitFX = new[] { Add<ParticleSystem>("HitFX0", plane.transform), Add<ParticleSystem>("HitFX1", plane.transform) };
		GameObject sound = Make("HitSound", plane.transform);
		sound.AddComponent<AudioSource>().clip = Clip("hit", 1);
		pp.HitSound = sound.AddComponent<AMSound>();
		return plane;
	}

	static AudioClip Clip(string name, float length) { AudioClip c = Sprite<AudioClip>(name); c.length = length; return c; }

	static PlaneStats Stats(float speed, int armor, int damage, float fireRate)
	{
		return new PlaneStats { Speed = speed, Armor = armor, Damage = damage, FireRate = fireRate };
	}

	static void Splash()
	{
		SplashController sc = Add<SplashController>("SplashController");
		sc.CompanySplash = Make("Logo");
		sc.TimeToWait = 6f;

		// The loading cover lives under the audio manager, which outlives every level.
		GameObject audio = Make("AudioManager");
		audio.AddComponent<AudioManagerController>().MasterMixer = Sprite<AudioMixer>("MasterMixer");
		GameObject cover = Make("LoadingCover", audio.transform);
		cover.AddComponent<ShowSplashOnLoad>().Splash = Make("Cover", cover.transform, false);

		GameObject music = Make("SceneMusic");
		music.AddComponent<AudioSource>();
		music.AddComponent<AMSceneMusic>().MusicClips = new[] { Clip("Theme1", 2), Clip("Theme2", 2.5f), Clip("Theme3", 3) };
	}

	static TouchScreenVal Button(string texture, float x)
	{
		// A 200 by 200 touch area with its corner at (x, 0); both Tutorial and Level put brake at
		// x 0 and shoot at x 1080.
		return new TouchScreenVal { Area = new Rect(x, 0, 200, 200), Texture = Sprite<Texture2D>(texture) };
	}

	static void Tutorial()
	{
		Transform spawn = Make("SpawnPoint").transform;
		Add<GameController>("GameController").PlayerSpawnPoint = spawn;
		GameObject plane = Make("PlayerPlane");
		// Make adds no tag or Collider, unlike Prefab, so both are added by hand before
		// PlayerPlane fills in the rest.
		plane.tag = "Player";
		plane.AddComponent<Collider>();
		PlayerPlane(plane);
		for (int i = 1; i <= 2; i++)
		{
			GameObject zone = Make("Zone" + i);
			zone.AddComponent<Collider>();
			zone.AddComponent<TriggerTutorial>().StepNumber = i;
		}
		ControlsUITutorial controls = Add<ControlsUITutorial>("Controls");
		controls.BrakeButton = Button("BrakeButton", 0);
		controls.ShootButton = Button("ShootButton", 1080);
		Add<GameFlowButton>("MenuButton").UseAs = GameFlowUse.GoToMenu;
		Make("Ground").AddComponent<Collider>();
	}

	static Gun Gun(string name, int price, int amountForPrice, int damage, float fireRate, int amount)
	{
		// IconName is the gun name plus Icon, so each gun needs a matching icon registered in
		// Menu, such as VulcanIcon; Missile follows the same rule.
		return new Gun { Name = name, Price = price, AmountForPrice = amountForPrice, Damage = damage, FireRate = fireRate, Amount = amount, IconName = name + "Icon" };
	}

	static Missile Missile(string name, int price, int amountForPrice, int damage, F3DMissile.MissileType type, int amount)
	{
		return new Missile { Name = name, Price = price, AmountForPrice = amountForPrice, Damage = damage, Type = type, Amount = amount, IconName = name + "Icon" };
	}

	static StoryDTO Mission(int map, int level, int enemies, bool survival)
	{
		// The payout comes from the arguments. XP is 100 * (level + 1), and Coins is 100 / 2 *
		// enemies, which evaluates left to right to 50 per enemy. So map 0, mission 0 with 2
		// enemies gives 100 XP and 100 coins, and a lost run may keep 25% of that. Every mission
		// uses the shared enemy prefab with armor 100.
		return new StoryDTO
		{
			MapNumber = map, LevelNumber = level, XP = 100 * (level + 1), Coins = 100 / 2 * enemies, PercentageWonIfLost = 25,
			AmountOfEnemies = enemies, EnemyPrefab = enemy, EnemyStats = Stats(40, 100, 5, 0.5f), IsSurvivalMode = survival,
		};
	}

	static GameObject MissionButton(string name, Transform parent, StoryDTO dto)
	{
		GameObject go = Make(name, parent, false);
		StoryLevelButton b = go.AddComponent<StoryLevelButton>();
		b.SceneToLoad = "Level";
		b.StoryDto = dto;
		Add<UILabel>("Label", go.transform);
		Add<UI2DSprite>("Played", go.transform);
		return go;
	}

	static void Menu(string serverUrl)
	{
		Add<InventoryController>("Inventory");
		Add<Shop>("Services");
		Add<ApiController>("Api").ServerUrl = serverUrl;
		// The purchase manager instance is shared, so products are added only while its list is
		// empty; building Menu again leaves the existing set alone.
		UM_InAppPurchaseManager iap = UM_InAppPurchaseManager.instance;
		if (iap.InAppProducts.Count == 0)
		{
			// Adds four coin packs, and then per plane its own name at 2.99 and its second skin as
			// name_1 at 0.99. For i = 1 this gives coin_pack_1, priced $1.99 with value 1.99; for
			// i = 4 it gives coin_pack_4 at $7.99.
			for (int i = 1; i <= 4; i++) iap.InAppProducts.Add(new UM_InAppProduct { id = "coin_pack_" + i, LocalizedPrice = "$" + (i * 2 - 1) + ".99", ActualPriceValue = i * 2 - 0.01f });
			for (int p = 0; p < 3; p++)
			{
				iap.InAppProducts.Add(new UM_InAppProduct { id = planeNames[p], LocalizedPrice = "$2.99", ActualPriceValue = 2.99f });
				iap.InAppProducts.Add(new UM_InAppProduct { id = planeNames[p] + "_1", LocalizedPrice = "$0.99", ActualPriceValue = 0.99f });
			}
		}
		foreach (string icon in new[] { "DefaultIcon", "VulcanIcon", "GatlingIcon", "RocketIcon", "HunterIcon", "CoinsIcon" })
			Engine.AddResource("UI3", Sprite<Sprite>(icon));

		GameObject shopGo = Make("Shop");
		ShopController shop = shopGo.AddComponent<ShopController>();
		PlaneStats[] stats = { Stats(60, 100, 10, 0.2f), Stats(80, 200, 25, 0.1f), Stats(100, 300, 40, 0.08f) };
		shop.Planes = new PlaneShop[3];
		shop.PlanePrefabs = new ShopController.PlaneSkins[3];
		shop.Skins = new GameObject[3];
		for (int p = 0; p < 3; p++)
		{
			// Shop plane p shows displayModels[p] and sells playerPlanes[p], so both grids and
			// planeNames must keep the same plane order; skin 0 is free and skin 1 costs 500.
			shop.Planes[p] = new PlaneShop { Name = planeNames[p], Price = planePrices[p], Stats = stats[p], Planes = displayModels[p] };
			shop.PlanePrefabs[p] = new ShopController.PlaneSkins { Skins = playerPlanes[p] };
			shop.Skins[p] = Make("Skins" + p, shopGo.transform, false);
			for (int s = 0; s < 2; s++) Add<Skin>(planeNames[p] + "Skin" + s, shop.Skins[p].transform).Price = s * 500;
		}
		// The Default gun and the Rocket are free, with int.MaxValue rounds. The others start at 0
		// and are bought in lots, such as 500 Vulcan rounds for 100 or 5 Hunters for 400.
		shop.Guns = new[] { Gun("Default", 0, 0, 10, 0.16f, int.MaxValue), Gun("Vulcan", 100, 500, 20, 0.1f, 0), Gun("Gatling", 600, 800, 30, 0.08f, 0) };
		shop.Missiles = new[] { Missile("Rocket", 0, 0, 50, F3DMissile.MissileType.Unguided, int.MaxValue), Missile("Hunter", 400, 5, 150, F3DMissile.MissileType.Guided, 0) };
		shop.Coins = new Buyable[4];
		for (int i = 0; i < 4; i++) shop.Coins[i] = new Buyable { Name = "Coin pack " + (i + 1), AmountForPrice = new[] { 1500, 4500, 10000, 18000 }[i], IconName = "CoinsIcon" };
		shop.BuyWarning = Make("BuyWarning", shopGo.transform, false);
		shop.MachineGunPanel = Make("MachineGunPanel", shopGo.transform, false);
		shop.MissilePanel = Make("MissilePanel", shopGo.transform, false);
		shop.SkinsPanel = Make("SkinsPanel", shopGo.transform, false);
		shop.SkinsButton = Make("SkinsButton", shopGo.transform);
		shop.CoinsPanel = Make("CoinsPanel", shopGo.transform, false);
		shop.Lock = Make("Lock", shopGo.transform, false);
		shop.BuyButton = Make("BuyButton", shopGo.transform, false);
		shop.BuyButtonSkin = Make("BuyButtonSkin", shopGo.transform, false);

		GameObject mapsGo = Make("Maps");
		Map[] maps = new Map[2];
		for (int m = 0; m < 2; m++)
		{
			Transform holder = Make("Map" + m, mapsGo.transform).transform;
			// Map 0 (COAST) opens at level 1 with rank Cadet, and map 1 (DESERT) at level 5 with
			// rank Captain, which the lock text shows as Captain (5). Each map has two story
			// missions with 2 and 3 enemies and a survival mission at level 2 with no preset
			// enemies. Its timed mission is built with map and level -1, which gives 0 XP.
			maps[m] = new Map
			{
				Image = Sprite<Sprite>("MapImage" + m), Name = new[] { "COAST", "DESERT" }[m], Description = new[] { "Clear the coast.", "Hold the desert." }[m],
				Level = m == 0 ? 1 : 5, Rank = m == 0 ? "Cadet" : "Captain",
				Missions = new[] { MissionButton("Mission" + m + "_0", holder, Mission(m, 0, 2, false)), MissionButton("Mission" + m + "_1", holder, Mission(m, 1, 3, false)) },
				SurvivalMission = MissionButton("Survival" + m, holder, Mission(m, 2, 0, true)),
				TimedMission = MissionButton("Timed" + m, holder, Mission(-1, -1, 3, false)),
			};
			// For the timed mission's 3 enemies Mission works out 150 coins; this sets the
			// button's own StoryDto to pay 500 instead, the amount the timed test expects.
			maps[m].TimedMission.GetComponent<StoryLevelButton>().StoryDto.Coins = 500;
			Add<Midelio.Timer>("Timer", maps[m].TimedMission.transform);
		}
		MapController mc = mapsGo.AddComponent<MapController>();
		mc.Overlay = Make("Overlay", mapsGo.transform, false);
		mc.PlayedSprite = Sprite<Sprite>("Played");
		mc.Maps = maps;

		TrainingLevelButton training = Add<TrainingLevelButton>("TrainingButton");
		training.SceneToLoad = "Training";
		PlaneStats trainingStats = Stats(60, 100, 10, 0.2f);
		trainingStats.Gun = Gun("Default", 0, 0, 10, 0.16f, int.MaxValue);
		trainingStats.Missile = Missile("Rocket", 0, 0, 50, F3DMissile.MissileType.Unguided, int.MaxValue);
		// Training asks for 3 points in 20 seconds, and the Training scene holds three rings worth
		// 1 each, so every ring is needed to reach the score.
		training.TrainingDto = new TrainingLevelDTO { DurationInSecs = 20, ScoreToWin = 3, Plane = playerPlanes[0][0], Stats = trainingStats };

		Add<AMToogleMusic>("MusicToggle");
		Add<AMToogleSound>("SoundToggle");
		GameObject click = Make("ButtonSound");
		click.AddComponent<AudioSource>().clip = Clip("click", 0.2f);
		click.AddComponent<AMSound>();
		Add<RestoreOnClick>("Restore");
		Add<OpenAchievementsUI>("Achievements");
		Add<OpenLeaderboardUI>("Leaderboard");
		ShowBannerInScene banner = Add<ShowBannerInScene>("Banner");
		banner.AnchorPos = TextAnchor.LowerCenter;
		banner.Size = GADBannerSize.SMART_BANNER;
		Add<ShowInterstitial>("Interstitial").IsMap = true;
		Add<ShowOfferwall>("Offerwall");
		UrlButtonStoreDependant link = Add<UrlButtonStoreDependant>("StoreLink");
		link.AndroidURL = "market://details?id=com.example.flightgame";
		link.IosURL = "itms-apps://itunes.example/app/flightgame";

		GameObject toggle = Make("SpriteToggle");
		UIButton button = toggle.AddComponent<UIButton>();
		button.normalSprite2D = Sprite<Sprite>("ButtonNormal");
		button.pressedSprite2D = Sprite<Sprite>("ButtonPressed");
		ChangeSpritesOnClick change = toggle.AddComponent<ChangeSpritesOnClick>();
		change.Button = button;
		change.ChangedNormal = Sprite<Sprite>("ButtonOffNormal");
		change.ChangedPressed = Sprite<Sprite>("ButtonOffPressed");
		ShowStuff stuff = Add<ShowStuff>("InfoButton");
		TweenAlpha info = Add<TweenAlpha>("InfoPanel");
		info.duration = 0.5f;
		info.from = 0f;
		stuff.Tween = info;
		GameObject enabler = Make("ExtrasButton", null, false);
		enabler.AddComponent<EnableOtherObject>().ToShow = Make("Extras", null, false);

		EnergySystemController energy = Add<EnergySystemController>("Energy");
		energy.Bars = new EnergyBar[2];
		for (int i = 0; i < 2; i++)
		{
			// The bars are children of the Energy object and start full at 5 of 5; only bar 0 is
			// wired to the button below.
			energy.Bars[i] = Add<EnergyBar>("EnergyBar" + i, energy.transform);
			energy.Bars[i].valueMax = 5;
			energy.Bars[i].valueCurrent = 5;
		}
		Add<DecreaseEnergyOnClick>("EnergyButton").BarId = 0;

		CarController car = Add<CarController>("Car");
		GameObject light = Make("BrakeLight", car.transform);
		light.AddComponent<Renderer>();
		light.AddComponent<BrakeLight>().car = car;
	}

	static GameObject FlowButton(string name, GameFlowUse use, Transform parent = null)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<GameFlowButton>().UseAs = use;
		return go;
	}

	static void Level()
	{
		StoryLevelController level = Add<StoryLevelController>("LevelController");
		level.PlayerSpawnPoint = Make("PlayerSpawn").transform;
		level.SpawnPositions = new List<Transform>();
		// Six enemy spawn points in a row at x = i * 100 - 250, which gives -250 to 250 in steps
		// of 100, at height 200 and z 400. Survival waves use one entry per enemy, which the tests
		// see as 6 minus the wave size.
		for (int i = 0; i < 6; i++)
		{
			Transform t = Make("Spawn" + i).transform;
			t.position = new Vector3(i * 100 - 250, 200, 400);
			level.SpawnPositions.Add(t);
		}
		GameObject circuit = Make("Circuit");
		circuit.tag = "Circuit";
		WaypointCircuit wc = circuit.AddComponent<WaypointCircuit>();
		wc.Waypoints = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			wc.Waypoints[i] = Make("Waypoint" + i, circuit.transform).transform;
			// The four waypoints sit at the corners x, z = ±300 at height 200: 0 is (-300, -300),
			// 1 is (300, -300), 2 is (-300, 300) and 3 is (300, 300).
			wc.Waypoints[i].position = new Vector3(i % 2 == 0 ? -300 : 300, 200, i < 2 ? -300 : 300);
		}

		GameObject hud = Make("Hud");
		InGameUIController ui = hud.AddComponent<InGameUIController>();
		// The won and lost panels start hidden, each with its own flow buttons; the lost panel
		// keeps references to its TryAgain button and its Title.
		GameObject won = Make("WonPanel", hud.transform, false);
		ui.GameWonPanel = won.AddComponent<WonPanel>();
		FlowButton("Continue", GameFlowUse.GameWon, won.transform);
		FlowButton("WonMenu", GameFlowUse.GoToMenu, won.transform);
		GameObject lost = Make("LostPanel", hud.transform, false);
		ui.GameLostPanel = lost.AddComponent<LostPanel>();
		ui.GameLostPanel.TryAgainButton = FlowButton("TryAgain", GameFlowUse.PlayAgain, lost.transform);
		ui.GameLostPanel.Title = Add<UILabel>("Title", lost.transform);
		FlowButton("LostMenu", GameFlowUse.GoToMenu, lost.transform);
		ui.SpeedUI = Add<UI2DSprite>("SpeedBar", hud.transform);
		ui.ArmorUI = Add<UIProgressBar>("ArmorBar", hud.transform);
		ui.SurvivalTexts = Make("SurvivalTexts", hud.transform);
		ui.WaveStartTexts = waveStart;
		ui.WaveEndTexts = waveEnd;
		ui.SensitivitySlider = Add<UISlider>("Sensitivity", hud.transform);
		FlowButton("PauseButton", GameFlowUse.Pause, hud.transform);
		FlowButton("UnpauseButton", GameFlowUse.Unpause, hud.transform);
		Add<Brake>("BrakeButton", hud.transform);
		Add<Shoot>("ShootButton", hud.transform);
		ControlsUI controls = Add<ControlsUI>("Controls", hud.transform);
		controls.BrakeButton = Button("BrakeButton", 0);
		controls.ShootButton = Button("ShootButton", 1080);

		GameObject cam = Make("Camera");
		cam.AddComponent<Camera>();
		CameraSprintEffect effect = cam.AddComponent<CameraSprintEffect>();
		effect.BaseFOV = 60; effect.SprintFOV = 75; effect.FovSmoothSpeed = 0.3f;
	}

	static void Training()
	{
		TrainingController tc = Add<TrainingController>("TrainingController");
		tc.PlayerSpawnPoint = Make("SpawnPoint").transform;
		for (int i = 1; i <= 3; i++)
		{
			GameObject ring = Make("Ring" + i);
			ring.AddComponent<Collider>();
			ring.AddComponent<Ring>().Value = 1;
		}
		FlowButton("MenuButton", GameFlowUse.GoToMenu);
	}
}

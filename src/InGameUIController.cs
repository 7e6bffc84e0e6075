/*
 * Drives the in-flight HUD from game events. Start loads the saved gun and missile arrays and
 * subscribes handlers that copy event values into fields, and OnDestroy removes each of them. The
 * bar properties turn those fields into fractions for the UI. SetupUI supplies the maxima and the
 * player controller that later handlers rely on. Ammo counts go back to the save files during play
 * and when a game ends, while wave starts spawn timed text overlays.
 */
using UnityEngine;
using System.Collections;
using UnitySampleAssets.Vehicles.Aeroplane;
using Midelio;

public class InGameUIController : MonoBehaviour {

	public WonPanel GameWonPanel;
	public LostPanel GameLostPanel;

	public UI2DSprite SpeedUI;
	public UIProgressBar ArmorUI;
	
	public GameObject SurvivalTexts;
	public GameObject WaveStartTexts;
	public GameObject WaveEndTexts;
	
	public UISlider SensitivitySlider;

	private float _maxSpeed;
	private int _maxArmor;
	
	public int _enemiesLeft = 0;
	
	private float _startingTime;
	
	//running data
	private Gun[] guns;
	private Missile[] missiles;
	private AeroplaneUserControl2Axis _controller;
	
	private bool _isMachineGunInCdwn = false;
	private float _machineGunCdwnTimer = 0f;
	private float _machineGunHeat = 0f;
	
	private bool _isBoostInCdwn = false;
	private float _boostCdwnTimer = 0f;
	
	private float _boostUsed = 0f;
	
	private int _missilesLeft = 0;
	private int _gunAmmoLeft = 0;
	
	private bool _isTimedMission = false;
	
	/// <summary>
	/// Counts above 100000 are shown as a dash; otherwise the plain number, so 12 becomes "12".
	/// </summary>
	public string MissilesLeft {
		get {
			if (_missilesLeft > 100000) {
				return "-";
			}
			return _missilesLeft.ToString();
		}
	}
	
	public string AmmoLeft {
		get {
			if (_gunAmmoLeft > 100000) {
				return "-";
			}
			return _gunAmmoLeft.ToString();
		}
	}

	/// <summary>
	/// Gives 1 or 0 as a float, so it can be used directly where a fraction is expected.
	/// </summary>
	public float MachineGunIsOnCdwn {
		get {
			return _isMachineGunInCdwn ? 1f : 0f;
		}
	}
	
	public float BoostIsOnCdwn {
		get {
			return _isBoostInCdwn ? 1f : 0f;
		}
	}
	
	/// <summary>
	/// The timer is scaled by 4, so a timer of 2 gives 0.5 and anything above 4 exceeds 1.
	/// </summary>
	public float MachineCdwnLeft {
		get {
			return _machineGunCdwnTimer / 4f;
		}
	}
	
	/// <summary>
	/// While overheated the bar reads full; otherwise heat is scaled by 4, so heat 1 gives 0.25.
	/// </summary>
	public float MachineHeat {
		get {
			if (_isMachineGunInCdwn) {
				return 1f;
			}
			return _machineGunHeat / 4f;
		}
	}
	
	public float BoostCdwnLeft {
		get {
			return _boostCdwnTimer / 4f;
		}
	}
	
	public float BoostLeft {
		get {
			if (_isBoostInCdwn) {
				return 1f;
			}
			return _boostUsed / 4f;
		}
	}

	// Use this for initialization
	void Start () {
		
		// Both arrays are later indexed by the currentGun and currentMissile preferences, so those
		// indices must fall inside the saved arrays.
		guns = Serializer.LoadSerializableObjectFromFile<Gun[]>(Application.persistentDataPath + "/ug.dat");
		missiles = Serializer.LoadSerializableObjectFromFile<Missile[]>(Application.persistentDataPath + "/um.dat");
		
		// Every handler added here is removed in OnDestroy, so the two lists must stay in step.
		GameEvents.OnAmmoChanged += AmmoChanged;
		GameEvents.OnGameWon += GameWon;
		GameEvents.OnGameLost += GameLost;
		GameEvents.OnSpeedChange += SpeedChange;
		GameEvents.OnArmorChange += ArmorChange;
		GameEvents.OnSetupUI += SetupUI;
		GameEvents.OnEnemyDestroyed += EnemyDestroyed;
		GameEvents.OnSprintIsOnCooldown += SprintIsOnCooldown;
		GameEvents.OnSprintCooldownLeft += SprintCooldwonLeft;
		GameEvents.OnSprintUsed += SprintUsed;
		GameEvents.OnMachineGunCooldownLeft += MachineGunCooldownLeft;
		GameEvents.OnMachineGunIsOnCooldown += MachineGunIsOnCooldown;
		GameEvents.OnMachineGunHeat += MachineHeatChanged;
		GameEvents.OnRocketLaunched += RocketLaunched;
		BFEventsTouchInput.OnRelease += ButtonReleased;
		GameEvents.OnTimedMission += TimedMission;
		GameEvents.OnNextWaveStarted += NextWaveStarted;
		
		_startingTime = Time.time;
		
		// Only the slider is set here; the controller picks up the same stored value in SetupUI.
		SensitivitySlider.value = PlayerPrefs.GetFloat("Sensitivity", 0.8f);
	}

	/// <summary>
	/// Gun ammo is written to file when the shoot button is released, not on each shot.
	/// </summary>
	private void ButtonReleased (TouchInput obj)
	{
		if (obj.Key == BFKInputKey.SHOOT) {
			SaveGunAmmo();
		}
	}
	
	/// <summary>
	/// Only the selected gun's Amount is overwritten before the whole array is written back.
	/// </summary>
	private void SaveGunAmmo()
	{
		int currentGun = PlayerPrefs.GetInt("currentGun", 0);
		guns[currentGun].Amount = _gunAmmoLeft;
		Serializer.SaveSerializableObjectToFile(guns, Application.persistentDataPath + "/ug.dat");
	}

	/// <summary>
	/// Uses _controller, which SetupUI assigns; roll and pitch limits both take the slider value.
	/// </summary>
	public void SensitivityChanged (float value)
	{
		PlayerPrefs.SetFloat("Sensitivity", value);
		
		_controller.maxRollAngle = value;
		_controller.maxPitchAngle = value;
	}

	private void GameLost (MissionDTO dto)
	{
		if (GameLostPanel != null) {
			bool giveCoins = false;
			// Coins are granted only when more than 60 seconds have passed since Start: 75 s
			// grants them, 45 s does not.
			float timePlayed = Time.time - _startingTime;
			if (timePlayed > 60f) {
				giveCoins = true;
			} else {
				giveCoins = false;
			}
			
			// Ammo is saved to file first and then copied into the stats the panel receives; dto
			// must be a StoryDTO or the casts throw.
			SaveGunAmmo();
			
			((StoryDTO)dto).Stats.Gun.Amount = _gunAmmoLeft;
			((StoryDTO)dto).Stats.Missile.Amount = _missilesLeft;
			
			GameLostPanel.LoadInformation(dto, giveCoins, _isTimedMission);
		}
	}
	
	private void SetTimedMissionAsPlayed()
	{
		if (_isTimedMission) {
			var tm = Serializer.LoadSerializableObjectFromFile<TimedMissions>(Application.persistentDataPath + "/utm.dat");
			tm.WasPlayed = true;
			Serializer.SaveSerializableObjectToFile<TimedMissions>(tm, Application.persistentDataPath + "/utm.dat");
		}
	}

	private void GameWon (MissionDTO dto)
	{
		SaveGunAmmo();

		if (GameWonPanel != null) {
			GameWonPanel.LoadInformation(dto);
		}
	}

	/// <summary>
	/// Removing the handlers stops the static events from calling into this destroyed object.
	/// </summary>
	void OnDestroy () {
		GameEvents.OnGameWon -= GameWon;
		GameEvents.OnGameLost -= GameLost;
		GameEvents.OnSpeedChange -= SpeedChange;
		GameEvents.OnArmorChange -= ArmorChange;
		GameEvents.OnSetupUI -= SetupUI;
		GameEvents.OnEnemyDestroyed -= EnemyDestroyed;
		GameEvents.OnSprintIsOnCooldown -= SprintIsOnCooldown;
		GameEvents.OnSprintCooldownLeft -= SprintCooldwonLeft;
		GameEvents.OnSprintUsed -= SprintUsed;
		GameEvents.OnMachineGunCooldownLeft -= MachineGunCooldownLeft;
		GameEvents.OnMachineGunIsOnCooldown -= MachineGunIsOnCooldown;
		GameEvents.OnMachineGunHeat -= MachineHeatChanged;
		GameEvents.OnRocketLaunched -= RocketLaunched;
		GameEvents.OnAmmoChanged -= AmmoChanged;
		BFEventsTouchInput.OnRelease -= ButtonReleased;
		GameEvents.OnTimedMission -= TimedMission;
		GameEvents.OnNextWaveStarted -= NextWaveStarted;
	}

	private void NextWaveStarted (int wave)
	{
		StartCoroutine(AnimateWaveTexts(wave));
	}
	
	/// <summary>
	/// For wave 3: after 1 s, "WAVE: 2 COMPLETED!" shows for 2 s, then "WAVE: 3" shows for 5 s;
	/// wave 1 skips the completion text.
	/// </summary>
	private IEnumerator AnimateWaveTexts (int wave)
	{
		yield return new WaitForSeconds(1f);
		if (wave > 1) {
			var go = NGUITools.AddChild(SurvivalTexts, WaveEndTexts);
			
			go.GetComponentInChildren<UILabel>().text = string.Format("WAVE: {0}\nCOMPLETED!", wave-1);
			
			yield return new WaitForSeconds(2f);
			Destroy(go);
		}
		
		var go2 = NGUITools.AddChild(SurvivalTexts, WaveStartTexts);
		for (int i = 0; i < go2.transform.childCount; i++) {
			var child = go2.transform.GetChild(i);
			if (child.name == "Wave") {
				child.GetComponent<UILabel>().text = string.Format("WAVE: {0}", wave);
				break;
			}
		}

		yield return new WaitForSeconds(5f);
		Destroy(go2);
	}
	
	/// <summary>
	/// The flag is set first because SetTimedMissionAsPlayed does nothing while it is false.
	/// </summary>
	private void TimedMission()
	{
		_isTimedMission = true;
		
		SetTimedMissionAsPlayed();
	}

	private void AmmoChanged (int left)
	{
		_gunAmmoLeft = left;
	}

	/// <summary>
	/// Unlike gun ammo, the missile count is saved to file on every launch.
	/// </summary>
	private void RocketLaunched (int left)
	{
		_missilesLeft = left;
		
		int currentMissile = PlayerPrefs.GetInt("currentMissile", 0);
		missiles[currentMissile].Amount = _missilesLeft;
		Serializer.SaveSerializableObjectToFile(missiles, Application.persistentDataPath + "/um.dat");
	}

	private void MachineHeatChanged (float obj)
	{
		_machineGunHeat = obj;
	}

	private void SprintUsed (float obj)
	{
		_boostUsed = obj;
	}

	private void MachineGunIsOnCooldown (bool status)
	{
		_isMachineGunInCdwn = status;
	}

	private void MachineGunCooldownLeft (float t)
	{
		_machineGunCdwnTimer = t;
	}

	private void SprintCooldwonLeft (float time)
	{
		_boostCdwnTimer = time;
	}

	private void SprintIsOnCooldown (bool status)
	{
		_isBoostInCdwn = status;
	}

	/// <summary>
	/// Supplies the maxima that SpeedChange and ArmorChange divide by, so it must arrive before
	/// them.
	/// </summary>
	private void SetupUI (float speed, int armor, int enemiesToKill)
	{
		_maxArmor = armor;
		_maxSpeed = speed;
		_enemiesLeft = enemiesToKill;
        
        var player = GameObject.FindGameObjectWithTag("Player");
		_controller = player.GetComponent<AeroplaneUserControl2Axis>();
		
		_controller.maxRollAngle = PlayerPrefs.GetFloat("Sensitivity", 0.8f);
		_controller.maxPitchAngle = PlayerPrefs.GetFloat("Sensitivity", 0.8f);
	}
	
	private void SpeedChange (float speed)
	{
		// Max speed fills half the bar: with max 100, speed 150 gives 0.75.
		SpeedUI.fillAmount = speed / (_maxSpeed * 2);	
	}
	
	private void ArmorChange (int armor)
	{
		// The float cast avoids integer division, so 30 of 60 armor gives 0.5 instead of 0.
		ArmorUI.value = (float)armor / _maxArmor;	
	}
	
	/// <summary>
	/// The kill total persists in preferences across games and is submitted as the new score while
	/// the game service is connected.
	/// </summary>
	private void EnemyDestroyed()
	{
		_enemiesLeft--;
		
		int totalKills = PlayerPrefs.GetInt("Kills", 0);
		PlayerPrefs.SetInt("Kills", totalKills + 1);
		
		if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
			UM_GameServiceManager.Instance.SubmitScore("warfighter_topkills", totalKills + 1);
		}
	}
}

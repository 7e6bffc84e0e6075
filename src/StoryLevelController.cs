/*
 * Runs a level's enemies on top of GameController. Story mode spawns a fixed number at distinct
 * random spawn points and reports a win three seconds after the last kill. Survival mode runs ever
 * larger waves and pays coins for each kill. Spawn points move from SpawnPositions to
 * UsedPositions when taken and go back at each wave start. A player death reports a loss three
 * seconds later unless the level was already won.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoryLevelController : GameController
{
	public List<Transform> SpawnPositions;
	private List<Transform> UsedPositions;

	private StoryDTO storyDTO;
	
	private int _enemiesToKill;

	bool IsSurvivalMode;
	int _currentWave;
	int _enemiesInLastWave;
	float _enemyProgression = 1.4f; //each wave will have 40% more enemies in contrast with the previous wave
	float _rewardProgression = 2.0f;

	void Start()
	{
		GameEvents.OnEnemyDestroyed += EnemyDestroyed;
		GameEvents.OnPlayerDestroyed += PlayerDestroyed;
	}
	
	void PlayerDestroyed ()
	{
		Invoke ("SendGameLostEvent", 3f);
	}
	
	void SendGameLostEvent ()
	{
		// IsWon is set at the last kill, so a player crash during the three-second win delay does
		// not also report a loss.
		if (!storyDTO.IsWon)
		{
			GameEvents.GameLost(storyDTO);
		}
	}

	void SendGameWonEvent ()
	{
		
		GameEvents.GameWon(storyDTO);
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null)
		{
			Destroy(player);
		}
	}
	
	void EnemyDestroyed ()
	{
		if (IsSurvivalMode)
		{
			//give coins according to current enemy armor
			storyDTO.Coins += storyDTO.EnemyStats.Armor / 2;
		}

		// Survival waves reuse this counter, which StartNextWave sets to each wave's size.
		_enemiesToKill--;
		
		if (_enemiesToKill <= 0)
		{
			if (!IsSurvivalMode)
			{
				storyDTO.IsWon = true;
				GA.API.Design.NewEvent(string.Format("FINISHED_LEVEL:{0}:{1}", storyDTO.MapNumber, storyDTO.LevelNumber));
				Invoke ("SendGameWonEvent", 3f);
			}
			else
			{
				GameEvents.WaveWon(_currentWave);
				StartCoroutine(StartNextWave());
			}
		}
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		GameEvents.OnEnemyDestroyed -= EnemyDestroyed;
		GameEvents.OnPlayerDestroyed -= PlayerDestroyed;
	}

	protected override void LevelLoaded(ISceneDTO obj)
	{
		// This is created before base.LevelLoaded and before any spawn, because
		// GetRandomSpawnPosition adds to it.
		UsedPositions = new List<Transform>();
		
		base.LevelLoaded(obj);
		
		storyDTO = obj as StoryDTO;
		
		IsSurvivalMode = storyDTO.IsSurvivalMode;
		
		if (!IsSurvivalMode)
		{
			for (int i = 0; i < storyDTO.AmountOfEnemies; i++)
			{
				GameObject go = GameObject.Instantiate(storyDTO.EnemyPrefab);
				go.transform.position = GetRandomSpawnPosition().position;
				go.GetComponent<EnemyPlane>().UpdateStats(storyDTO.EnemyStats);
				AIController ai = go.GetComponent<AIController>();
				ai.SwitchTargetTimer = storyDTO.EnemyChasingTime;
				ai.ProbabiltyOfChasingPlayer = storyDTO.EnemyChasingProbability;
			}
			
			_enemiesToKill = storyDTO.AmountOfEnemies;
			GameEvents.SetupUI(storyDTO.Stats.Speed, storyDTO.Stats.Armor, _enemiesToKill);
			
			// A negative map or level number marks a timed mission.
			if (storyDTO.MapNumber < 0 || storyDTO.LevelNumber < 0)
			{
				GameEvents.TimedMission();
			}
		}
		else
		{
			storyDTO.Coins = 0;
			StartCoroutine(StartNextWave());
		}
	}
	
	private IEnumerator StartNextWave()
	{
		_currentWave++;
		GameEvents.NextWaveStarted(_currentWave);
		yield return new WaitForSeconds(6);
		SpawnPositions.AddRange(UsedPositions);
		UsedPositions.Clear();
		
		// Each wave's size comes from the previous one: 2, then 3, then 1.4 times the last,
		// truncated, giving 4, 5, 7, 9. The chasing probability rises by 0.1 per wave up to 1, and
		// the switch timer grows by 5 seconds.
		if (_enemiesInLastWave == 0)
		{
			//first wave
			_enemiesToKill = 2;
			storyDTO.EnemyChasingProbability = 0.2f;
			storyDTO.EnemyChasingTime = 10f;
		}
		else if (_enemiesInLastWave == 2)
		{
			_enemiesToKill = 3;
			storyDTO.EnemyChasingProbability = 0.3f;
			storyDTO.EnemyChasingTime = 10f;
		}
		else
		{
			_enemiesToKill = (int)(_enemiesInLastWave * _enemyProgression);
			
			storyDTO.EnemyChasingProbability = Mathf.Clamp(storyDTO.EnemyChasingProbability + 0.1f,0,1);
			storyDTO.EnemyChasingTime +=  5f;
		}
		
		_enemiesInLastWave = _enemiesToKill;
		
		for (int i = 0; i < _enemiesToKill; i++)
		{
			GameObject enemyGO = GameObject.Instantiate(storyDTO.EnemyPrefab);
			Transform pos = GetRandomSpawnPosition();
			
			// When a wave has more enemies than free points, the used points are returned and
			// spawning waits 4 seconds before reusing them.
			while (pos == null)
			{
				SpawnPositions.AddRange(UsedPositions);
				UsedPositions.Clear();
				yield return new WaitForSeconds(4);
				pos = GetRandomSpawnPosition();
			}
			
			enemyGO.transform.position = pos.position;
			enemyGO.GetComponent<EnemyPlane>().UpdateStats(storyDTO.EnemyStats);
			AIController ai = enemyGO.GetComponent<AIController>();
			ai.SwitchTargetTimer = storyDTO.EnemyChasingTime;
			ai.ProbabiltyOfChasingPlayer = storyDTO.EnemyChasingProbability;
		}

		GameEvents.SetupUI(storyDTO.Stats.Speed, storyDTO.Stats.Armor, _enemiesToKill);
		yield return new WaitForEndOfFrame();
	}
	
	public Transform GetRandomSpawnPosition()
	{
		if (SpawnPositions != null && SpawnPositions.Count > 0)
		{
			// Random.Range with ints excludes the upper bound, so every index in the list can be
			// drawn. The chosen point then stays unavailable until it is returned.
			Transform pos = SpawnPositions[Random.Range(0, SpawnPositions.Count)];
			SpawnPositions.Remove(pos);
			UsedPositions.Add(pos);
			return pos;
		}
		
		return null;
	}
}

/*
 * Spawns the player's plane from a MissionDTO when a level loads and handles the end-of-game
 * choices. A win loads Menu with the same DTO, try again reloads the current scene with it, and go
 * to menu loads Menu without it. Handlers are added in Awake and removed in OnDestroy, and
 * LevelLoaded is virtual so a subclass can add mode-specific setup.
 */
using Midelio;
using UnityEngine;

public class GameController : MonoBehaviour
{
	public Transform PlayerSpawnPoint;
	private MissionDTO _dto;
	
	private void Awake()
	{
		GeneralEventSystem.OnLevelFinishedLoadingWithConfigEvent += LevelLoaded;
		GameFlowEvents.OnGameWon += NextMission;
		GameFlowEvents.OnTryAgain += TryAgain;
		GameFlowEvents.OnGoToMenu += GoMenu;
	}
	
	protected virtual void OnDestroy()
	{
		// Removing the handlers keeps these events from calling into a destroyed controller after
		// the scene changes.
		GeneralEventSystem.OnLevelFinishedLoadingWithConfigEvent -= LevelLoaded;
		GameFlowEvents.OnGameWon -= NextMission;
		GameFlowEvents.OnTryAgain -= TryAgain;
		GameFlowEvents.OnGoToMenu -= GoMenu;
	}
	
	protected virtual void LevelLoaded(ISceneDTO obj)
	{
		_dto = obj as MissionDTO;
		GameObject go = Instantiate(_dto.Plane);
		go.transform.parent = PlayerSpawnPoint.transform;
		go.transform.localPosition = Vector3.zero;
		
		go.GetComponent<PlayerPlane>().UpdateStats(_dto.Stats);
		
		F3DMissileLauncher ml = go.GetComponent<F3DMissileLauncher>();
		ml.ConfigMissileLauncher(_dto.Stats.Missile.Type, _dto.Stats.Missile.Damage, _dto.Stats.Missile.Amount);
	}
	
	void GoMenu()
	{
		Application.LoadLevel("Menu");
	}
	
	void TryAgain()
	{
		GeneralEventSystem.Instance.LoadLevelWithConfig(Application.loadedLevelName, _dto);
	}
	
	void NextMission()
	{
		GeneralEventSystem.Instance.LoadLevelWithConfig("Menu", _dto);
	}
}

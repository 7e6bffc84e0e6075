/*
 * Runs the map-selection screen. From the stored player level it opens the highest map reached.
 * Each shown map gets a lock overlay or its played missions, next mission or survival entry. A
 * timed mission saved in utm.dat is shown with a countdown while under 24 hours old and replaced
 * after 36. Finishing every mission of a map can unlock an achievement and start a chain of rating
 * prompts.
 */
using System;
using Midelio;
using UnityEngine;

public class MapController : MonoBehaviour
{
	public Map[] Maps;
	[HideInInspector]
	public string LockedText;
	public GameObject Overlay;
	public Sprite PlayedSprite;
	
	private Map _currentMap;
	private int _currentIndex;
	private int _maxUnlockedIndex;
	private TimedMissions _timedMission;

	/// <summary>
	/// Title, Description and Image return empty or null until a map has been chosen.
	/// </summary>
	public string Title
	{
		get 
		{
			if (_currentMap == null) return string.Empty;
			return _currentMap.Name;
		}
	}
	
	public string Description
	{
		get 
		{
			if (_currentMap == null) return string.Empty;
			return _currentMap.Description;
		}
	}
	
	public Sprite Image
	{
		get 
		{
			if (_currentMap == null) return null;
			return _currentMap.Image;
		}
	}

	public void NextMap()
	{
		if (gameObject.activeInHierarchy)
		{
			int nextIndex = _currentIndex + 1;
			if (nextIndex < Maps.Length)
			{
				ChangeMap(nextIndex);
			}
		}
	}
	
	public void PreviousMap()
	{
		if (gameObject.activeInHierarchy)
		{
			int nextIndex = _currentIndex - 1;
			if (nextIndex >= 0)
			{
				ChangeMap(nextIndex);
			}
		}
	}

	void Awake()
	{
		int counter = 0;
		int currentLevel = PlayerPrefs.GetInt("UL_CurrentLevel", 1);
		
		// This stays null until a timed mission has been saved; SpawnMission creates the first one
		// on map 0.
		_timedMission = Serializer.LoadSerializableObjectFromFile<TimedMissions>(Application.persistentDataPath + "/utm.dat");
		
		if (currentLevel == 1)
		{
			ChangeMap(0);
		}
		else
		{
			// Maps run in ascending Level. Counts those the stored level reaches, then opens the
			// last of them, the highest unlocked map, whose index is also the highest for timed
			// missions.
			foreach (Map map in Maps)
			{
				// With map Levels 1, 5 and 10 and a stored level of 7, the loop counts 2 and stops
				// at 10. The counter then becomes 1, so map index 1 opens.
				if (currentLevel < map.Level)
				{
					break;
				}
				
				counter++;
			}
			
			counter--;
			// This is set before ChangeMap, so the timed-mission code that ChangeMap calls picks
			// its random map up to the right index.
			_maxUnlockedIndex = counter;
			ChangeMap(counter);
		}
		
		_maxUnlockedIndex = counter;
		
		ShowOrCreateTimedMission();
	}

	void ShowOrCreateTimedMission()
	{
		if (_timedMission != null)
		{
			// A mission under 24 hours old appears only on its own map and only if not yet played.
			// Its timer gets the rest of the day: after 10 hours, 14 hours remain.
			if ((DateTime.Now - _timedMission.Date).TotalHours < 24.0)
			{
				if (_currentIndex == _timedMission.MapIndex && !_timedMission.WasPlayed)
				{
					_currentMap.TimedMission.SetActive(true);
					TimeSpan ts = DateTime.Now - _timedMission.Date;
					_currentMap.TimedMission.GetComponentInChildren<Midelio.Timer>().StartTimer(new TimeSpan(24,0,0) - ts);
				}
			}
			else if ((DateTime.Now - _timedMission.Date).TotalHours > 36.0)
			{
				// This is reached only past 36 hours; between 24 and 36 hours the mission is
				// neither shown nor replaced. The new mission is dated now, so its timer starts at
				// nearly the full 24 hours.
				_timedMission.Date = DateTime.Now;
				_timedMission.MissionNumber++;
				_timedMission.MapIndex = NGUITools.RandomRange(0,_maxUnlockedIndex);
				_timedMission.WasPlayed = false;
				
				if (_currentIndex == _timedMission.MapIndex)
				{
					_currentMap.TimedMission.SetActive(true);
					TimeSpan ts = DateTime.Now - _timedMission.Date;
					_currentMap.TimedMission.GetComponentInChildren<Midelio.Timer>().StartTimer(new TimeSpan(24,0,0) - ts);
				}
				
				Serializer.SaveSerializableObjectToFile<TimedMissions>(_timedMission, Application.persistentDataPath + "/utm.dat");
			}
		}
	}

	void ChangeMap(int index)
	{
		// This runs while _currentMap still holds the old map, so the old map's missions are
		// hidden before the switch. On the first call from Awake there is no old map.
		HidePreviousMissions();
		
		_currentIndex = index;
		_currentMap = Maps[index];
		
		// A locked map shows the overlay and spawns no missions. The message names the rank and
		// level needed.
		if (PlayerPrefs.GetInt("UL_CurrentLevel", 1) < _currentMap.Level)
		{
			Overlay.SetActive(true);
			LockedText = string.Format("You need to have {0} ({1}) to access this region", _currentMap.Rank, _currentMap.Level);
		}
		else
		{
			Overlay.SetActive(false);
			LockedText = string.Empty;
			SpawnMission();
		}
		
		ShowOrCreateTimedMission();
	}
	
	void SpawnMission()
	{
		int mission = PlayerPrefs.GetInt("Map" + _currentIndex, 0);
		// MapTop counts the missions finished on this map, which is also the index of the next
		// mission to show.
		int playedMission = PlayerPrefs.GetInt("MapTop" + _currentIndex, 0);

		// This is created once, on map 0 after its first mission is finished, when no saved
		// mission exists. Its timer starts at a full 24 hours.
		if (playedMission == 1 && _currentIndex == 0 && _timedMission == null)
		{
			//just unlocked timed missions
			//create timed mission
			_timedMission = new TimedMissions();
			_timedMission.Date = DateTime.Now;
			_timedMission.MissionNumber = 1;
			Serializer.SaveSerializableObjectToFile(_timedMission, Application.persistentDataPath + "/utm.dat");
			_currentMap.TimedMission.SetActive(true);
			_currentMap.TimedMission.GetComponentInChildren<Midelio.Timer>().StartTimer(new TimeSpan(24,0,0));
		}
		
		// With 3 missions and 2 played, missions 0 and 1 show PlayedSprite and mission 2 opens.
		// With 3 played, the survival entry appears instead.
		for (int i = 0; i < playedMission; i++)
		{
			_currentMap.Missions[i].SetActive(true);
			_currentMap.Missions[i].transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = PlayedSprite;
		}
		
		if (playedMission < _currentMap.Missions.Length)
		{
			_currentMap.Missions[playedMission].SetActive(true);
		}
		else
		{
			//show survival mode
			_currentMap.SurvivalMission.SetActive(true);
			SeeIfGetsAchiev(_currentIndex);
			
			// ShowRatePopup defaults to 1, so the prompt returns each time a completed map is
			// shown, until a rated or declined answer stores 0.
			if (PlayerPrefs.GetInt("ShowRatePopup", 1) == 1)
			{
				ShowFirstRate();
			}
		}
	}
	
	void ShowFirstRate()
	{
		string title = string.Empty;
		string message = "Are you enjoying the game so far?";
		
		string yes = "Yes";
		string no = "No";

		MobileNativeDialog dialog = new MobileNativeDialog(title, message, yes, no);
		dialog.OnComplete += OnDialogClose;
	}
	
	void OnDialogClose (MNDialogResult result)
	{
		// Yes leads to the rating prompt and No to the feedback prompt; any other result does
		// nothing.
		switch(result) {
		case MNDialogResult.YES:
			YesSelected();
			break;
		case MNDialogResult.NO:
			NoSelected();
			break;
		}
	}
	
	void YesSelected()
	{
		string rate = "Rate now";
		string rateLater = "Later";
		string rateNo = "No, thanks";
		string appleId =  "YOUR_APPLE_APP_ID";
		string androidUrl = "https://play.google.com/store/apps/details?id=com.example.flightgame";
		string rateTitile = "Rate this app!";
		string rateMessage = "Thanks for downloading our game. Your support is very important to us. If you enjoy the game, please leave your review on the App Store. Each positive review means a lot to us. Thank you so much!";
		
		MobileNativeRateUs prate = new MobileNativeRateUs(rateTitile, rateMessage, rate, rateLater, rateNo, true);
		prate.SetAppleId(appleId);
		prate.SetAndroidAppUrl(androidUrl);
		prate.Start();
		prate.OnComplete += OnRatePopUpClose;
	}
	
	void NoSelected()
	{
		string send = "Send feedback";
		string rateLater = "Later";
		string rateNo = "No, thanks";
		
		string rateTitile = "Note from the developer";
		string rateMessage = "Thanks for downloading our game. If you think there is something we could do to improve, please give us your feedback.";
		
		MobileNativeRateUs prate = new MobileNativeRateUs(rateTitile, rateMessage, send, rateLater, rateNo, false);
		prate.Start();
		prate.OnComplete += OnRatePopUpCloseNo;
	}
	
	void OnRatePopUpCloseNo (MNDialogResult result) {
		switch (result) {
		case MNDialogResult.RATED:
			string subject = "Aerial Feedback";
			UM_ShareUtility.SendMail(subject, string.Empty, "feedback@game-studio.example");
			// Choosing to send feedback counts as an answer and stops further prompts. Later
			// leaves the prompts on.
			PlayerPrefs.SetInt("ShowRatePopup", 0);
			break;
		case MNDialogResult.REMIND:
			break;
		case MNDialogResult.DECLINED:
			PlayerPrefs.SetInt("ShowRatePopup", 0);
			break;
		default:
			break;
		}
	}

	void OnRatePopUpClose (MNDialogResult result) {
		switch (result) {
		case MNDialogResult.RATED:
			PlayerPrefs.SetInt("ShowRatePopup", 0);
			break;
		case MNDialogResult.REMIND:
			break;
		case MNDialogResult.DECLINED:
			PlayerPrefs.SetInt("ShowRatePopup", 0);
			break;
		default:
			break;
		}
	}
	
	void SeeIfGetsAchiev(int mapNumber)
	{
		// This is tried only while connected. The PlayerPrefs flag stops each map's achievement
		// from being sent twice, and a visit while disconnected tries again on a later visit.
		if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		{
			string achiev = "AchievMap" + mapNumber;
			if (PlayerPrefs.GetInt(achiev, 0) == 0)
			{
				UM_GameServiceManager.instance.UnlockAchievement(achiev);
				PlayerPrefs.SetInt(achiev, 1);
			}
		}
	}
	
	void HidePreviousMissions()
	{
		if (_currentMap != null)
		{
			foreach (GameObject go in _currentMap.Missions)
			{
				go.SetActive(false);
			}
			
			_currentMap.SurvivalMission.SetActive(false);
			_currentMap.TimedMission.SetActive(false);
		}
	}
}

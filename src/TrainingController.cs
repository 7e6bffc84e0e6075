/*
 * Runs a training level against fuel and score. Loading reads the fuel duration and target score;
 * each ring passed raises the score and announces a win at the target. Takeoff starts a
 * once-per-second countdown that announces a loss and immobilizes the plane if fuel empties first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnitySampleAssets.Vehicles.Aeroplane;
using UnityEngine.UI;

    public class TrainingController : GameController
    {

        public AeroplaneController PlaneController;

        private int _scoreToWin;

        private float _secondsOfFuel;

        private int _score;

        private int _secondsFlying;

        private TrainingLevelDTO _levelDto;

        [HideInInspector]
        public string Score;

        /// <summary>
        /// Fraction of fuel left, from 1 (full) down; it stays 1 until the first countdown tick.
        /// </summary>
        [HideInInspector]
        public float CurrentFuelAmount = 1;

		    void OnEnable()
		    {
		        GameEvents.OnPassedRing += PassedRing;
		        GameEvents.OnTakeoff += TookOff;
		    }

		    void OnDisable()
		    {
		        GameEvents.OnPassedRing -= PassedRing;
		        GameEvents.OnTakeoff -= TookOff;
		    }

        protected override void LevelLoaded(ISceneDTO sceneDto)
        {
            base.LevelLoaded(sceneDto);
            // Kept so the loss path can immobilize the plane found under the spawn point.
            PlaneController = PlayerSpawnPoint.GetComponentInChildren<AeroplaneController>();
            _levelDto = (TrainingLevelDTO) sceneDto;
		    _secondsOfFuel = _levelDto.DurationInSecs;
            _scoreToWin = _levelDto.ScoreToWin;

		    Score = string.Format("{0}/{1}", _score, _scoreToWin);
        }
		    
		    void TookOff()
		    {
				StartCoroutine(DecreaseFuel());
		    }

		    /// <summary>
		    /// Ticks once per second from takeoff until the win or the loss. The loss check runs after
		    /// the wait, so the loss comes one second after the fuel fraction reaches zero.
		    /// </summary>
		    IEnumerator DecreaseFuel()
		    {
		        while (true)
		        {
		            _secondsFlying++;
		            // With 10 seconds of fuel, the third tick gives (10-3)/10 = 0.7, and the tenth
		            // gives 0.
		            CurrentFuelAmount = (_secondsOfFuel - _secondsFlying) / _secondsOfFuel;
		            yield return new WaitForSeconds(1.0f);
		            // Ends the countdown after a win so no loss can follow it.
		            if (_score >= _scoreToWin) yield break;

		            if (CurrentFuelAmount <= 0.0f)
		            {
		                GameEvents.GameLost(_levelDto);
                        PlaneController.Immobilize();
                        yield break;
                    }
		        }
		    }

		    void PassedRing(int value)
		    {
		        _score += value;

		        Score = string.Format("{0}/{1}", _score, _scoreToWin);
		        if (_score >= _scoreToWin)
		        {
		            GameEvents.GameWon(_levelDto);
		        }
		        Debug.Log(_score);
            }
    }

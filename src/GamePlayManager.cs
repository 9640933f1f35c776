/*
 * Runs one gameplay session. OnStartGame switches on the mode object chosen by Constants.gameMode
 * and places the current level's character and vehicle at the mode's spawn transforms. It then
 * starts the level timer and either plays a cut scene or hands control to SwitchControls. GameOver
 * and GameComplete each start a coroutine that waits, disables controls, shows a fail or complete
 * screen through GamePlayUIManager, freezes time, shows an interstitial and logs analytics. Other
 * scripts reach it through the static instance set in Awake. The end coroutines read _currentMode,
 * so they need OnStartGame to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class GamePlayManager : MonoBehaviour
{
    /// <summary>
    /// Gameplay-type objects indexed by Constants.gameMode; OnStartGame enables only the chosen one
    /// and reads its GameModeParameters.
    /// </summary>
    public GameObject[] modes;                 
    /// <summary>
    /// Set by OnStartGame for the level; GamePlayUIManager activates, hides and moves it when the
    /// player switches between on foot and vehicles.
    /// </summary>
    public GameObject _currentCharacter;
    public GameObject _currentVehicle;
    public GameObject _RccCamera;
    public GameObject _TPCCamera;
    public GameObject _BikeCamera;
    public GameObject _AirCraftCamera;
    public GameObject _HelicopterCam;
    /// <summary>
    /// Scene objects that GamePlayUIManager.SwitchPlayer shows or hides directly, separately from
    /// the level's own _currentVehicle.
    /// </summary>
    public GameObject car;
    public GameObject plane;
    public GameObject helicopter;



    GameModeParameters _currentMode;
    /// <summary>
    /// Assigned only when the mode has levels, which is why every later read first checks
    /// _currentMode._haveLevels.
    /// </summary>
    LevelParams _selectedLevel;
    [HideInInspector]
    public SwitchControls _switchControls;
    [HideInInspector]
    public bool videoFlag = false;


    public static GamePlayManager instance;


    void Awake()
    {
        // Asks Unity for up to 300 frames per second; the device can still run slower.
        Application.targetFrameRate = 300;
        // Set in Awake so that Start methods of other scripts, such as GamePlayUIManager.Start,
        // can already use it.
        instance = this;
        _switchControls = GetComponent<SwitchControls>();
    }



    void Start()
    {
        // Requests an interstitial at scene start; both end coroutines later call
        // ShowInterstitial.
        GVAdsManager.instance.RequestInterstitial();
    }
    public void OnStartGame()                  // On Game Starts
    {
        // Restores normal time, because GamePlayUIManager.Start set timeScale to 0 while the
        // objective screen was shown.
        Time.timeScale = 1;
        if (SoundController.instance != null)
        {
            SoundController.instance.playBGGamePlay();
        }

        modes[Constants.gameMode].SetActive(true);                               // Enable Gameplay Type
        _currentMode = modes[Constants.gameMode].GetComponent<GameModeParameters>();  // Get Reference
        // Level modes pick the player object, spawn points and play time with
        // Constants.currentLevel as the index; the else branch always uses entry 0 of each list.
        if (_currentMode._haveLevels)
        {
            _selectedLevel = _currentMode.levels[Constants.currentLevel].GetComponent<LevelParams>();
            int level = Constants.currentLevel;
            // On a character level only the character is activated; the level's vehicle, if it has
            // one, is only moved to its spot, and the car spawn point's own object is activated.
            if (_selectedLevel.playerType == SwitchControls.Type.character)
            {
                _currentCharacter = _currentMode.characters[level];
                _currentCharacter.SetActive(true);
                StartCoroutine(TempCour());
                _currentCharacter.transform.position = _currentMode._characterPos[level].position;
                _currentCharacter.transform.rotation = _currentMode._characterPos[level].rotation;
                // Vehicle slots can be null on foot-only levels; _currentVehicle then keeps its
                // Inspector value.
                if (_currentMode.vehicles[level] != null)
                {
                    _currentVehicle = _currentMode.vehicles[level];
                    _currentMode._carPos[level].gameObject.SetActive(true);
                    _currentVehicle.transform.position = _currentMode._carPos[level].position;
                    _currentVehicle.transform.rotation = _currentMode._carPos[level].rotation;
                }
            }
            else if (_selectedLevel.playerType == SwitchControls.Type.vehicle)
            {
                _currentVehicle = _currentMode.vehicles[level];
                _currentVehicle.SetActive(true);
                _currentVehicle.transform.position = _currentMode._carPos[level].position;
                _currentVehicle.transform.rotation = _currentMode._carPos[level].rotation;
                // Needs the vehicle to have a VehicleTriggerHandler whose Arrow carries
                // ArrowPointing, and the level to have at least one checkpoint.
                _currentVehicle.GetComponent<VehicleTriggerHandler>().Arrow.GetComponent<ArrowPointing>().SetTarget(_selectedLevel.checkPoints[0].transform);

                if (_currentMode.characters[level] != null)
                {
                    _currentCharacter = _currentMode.characters[level];
                    _currentMode._characterPos[level].gameObject.SetActive(true);
                    _currentCharacter.transform.position = _currentMode._characterPos[level].position;
                    _currentCharacter.transform.rotation = _currentMode._characterPos[level].rotation;
                }
            }
            else if (_selectedLevel.playerType == SwitchControls.Type.bike)
            {
                _currentVehicle = _currentMode.vehicles[level];
                _currentVehicle.SetActive(true);
                _currentVehicle.transform.position = _currentMode._carPos[level].position;
                _currentVehicle.transform.rotation = _currentMode._carPos[level].rotation;
                _currentVehicle.GetComponent<VehicleTriggerHandler>().Arrow.GetComponent<ArrowPointing>().SetTarget(_selectedLevel.checkPoints[0].transform);

                if (_currentMode.characters[level] != null)
                {
                    _currentCharacter = _currentMode.characters[level];
                    _currentMode._characterPos[level].gameObject.SetActive(true);
                    _currentCharacter.transform.position = _currentMode._characterPos[level].position;
                    _currentCharacter.transform.rotation = _currentMode._characterPos[level].rotation;
                }
            }
            else if (_selectedLevel.playerType == SwitchControls.Type.plane)
            {
                _currentVehicle = _currentMode.vehicles[level];
                _currentVehicle.SetActive(true);
                _currentVehicle.transform.position = _currentMode._carPos[level].position;
                _currentVehicle.transform.rotation = _currentMode._carPos[level].rotation;
                _currentVehicle.GetComponent<VehicleTriggerHandler>().Arrow.GetComponent<ArrowPointing>().SetTarget(_selectedLevel.checkPoints[0].transform);

                if (_currentMode.characters[level] != null)
                {
                    _currentCharacter = _currentMode.characters[level];
                    _currentMode._characterPos[level].gameObject.SetActive(true);
                    _currentCharacter.transform.position = _currentMode._characterPos[level].position;
                    _currentCharacter.transform.rotation = _currentMode._characterPos[level].rotation;
                }
            }
            // Starts the countdown from the level's play time with false; CountinueFunc passes
            // true when it restarts the timer after a video.
            timeController.instance.startTimerLevel(_currentMode.playTime[level],false);
            Constants.timeCount = _currentMode.playTime[level];
            _currentMode.levels[level].SetActive(true);
            // A cut scene marked OnLast is kept for GameComplete; any other cut scene plays now,
            // and controls are not enabled here in that case.
            if (_selectedLevel._haveCutScene && !_selectedLevel.OnLast)
            {
                _selectedLevel.PlayCutScene();
            }
            else
            {
                _switchControls.Enable(_selectedLevel.playerType);
            }
        }
        else {
            // A mode without levels always uses the first vehicle, spawn point and play time,
            // turns the RCC camera on directly and sets up the standing passengers.
            _currentMode.vehicles[0].SetActive(true);
            _currentVehicle = _currentMode.vehicles[0];
            _currentVehicle.transform.position = _currentMode._carPos[0].position;
            _currentVehicle.transform.rotation = _currentMode._carPos[0].rotation;
            _RccCamera.SetActive(true);
            timeController.instance.startTimerLevel(_currentMode.playTime[0], false);
            Constants.timeCount = _currentMode.playTime[0];
            _currentVehicle.GetComponent<PassengersHandler>().StandingPassengerEnabling();
        }
    }



    public void GameOver()                     // On Game Over
    {
        StartCoroutine(GameOverWait());
    }

    /// <summary>
    /// _selectedLevel is only assigned when _haveLevels is true, so modes without levels skip it.
    /// </summary>
    public void GameComplete()                 // On Level Complete
    {
        // An end-of-level cut scene starts here; LevelEndWait then waits out its duration before
        // it shows the complete screen.
        if (_currentMode._haveLevels && _selectedLevel._haveCutScene && _selectedLevel.OnLast)
        {
            _selectedLevel.PlayCutScene();
        }
        StartCoroutine(LevelEndWait());
    }



    IEnumerator GameOverWait()                 // Game Over Wait Time
    {
        // WaitForSeconds runs on scaled time, which is still running at this point; time is frozen
        // only after the wait.
        yield return new WaitForSeconds(1);
        SwitchControls.instance.DisableAllControls();
        GamePlayUIManager.instance.rccCanvas.SetActive(false);
        GamePlayUIManager.instance._LevelFailScreen.SetActive(true);
        if (SoundController.instance != null)
        {
            SoundController.instance.levelFailSound();
        }
        // Gameplay stays frozen until CountinueFunc sets timeScale back to 1 or a reloaded scene
        // runs OnStartGame again.
        Time.timeScale = 0;
        GVAdsManager.instance.ShowInterstitial();
        string sample = "mode_0_session_1_complete/fail";
        // Level modes log the level number counted from 1, so currentLevel 0 is logged as 1. Other
        // modes bump the session counter and log a string event, e.g. gameMode 2 and session 3
        // give mode_2_session_3_fail.
        if (_currentMode._haveLevels)
        {
            GVAnalyticsManager.instance.LogEvent(GVAnalyticsManager.GVAnalyticsEvent.LevelFailed, (Constants.currentLevel + 1));
        }
        else
        {           
            Constants.SetSessionValue();
            sample = "mode_" + Constants.gameMode + "_session_" + Constants.GetSessionValue() +"_fail";               
            GVAnalyticsManager.instance.LogEvent(sample);
        }
    }
    IEnumerator LevelEndWait()
    {
        // Waits for the cut scene's length instead of the usual 2 seconds when GameComplete has
        // just started an end cut scene.
        if (_currentMode._haveLevels && _selectedLevel._haveCutScene && _selectedLevel.OnLast)
        {
            yield return new WaitForSeconds(_selectedLevel._cutSceneDuration);
        }
        else {
            yield return new WaitForSeconds(2);
        }
        if (SoundController.instance != null)
        {
            SoundController.instance.levelCompleteSound();
        }
        SwitchControls.instance.DisableAllControls();
        // Cash is paid before time stops. Every completion of a level pays again, including
        // replays of already-cleared levels.
        if (_currentMode._haveLevels)
            playerPrefz.setCash(playerPrefz.getCash() + _selectedLevel.cashReward);
        Time.timeScale = 0;
        GamePlayUIManager.instance._LevelCompltScreen.SetActive(true);
        // Unlocks a level only when the finished level is the highest unlocked one and the cap has
        // not been reached. With TOTAL_LEVELS above 3, a stored value of 3 and currentLevel 3 give
        // 4, while replaying level 1 leaves it at 3.
        if (PlayerPrefs.GetInt(Constants.kKEYMaxUnlockedLvl) < Constants.TOTAL_LEVELS)
        {
            if (PlayerPrefs.GetInt(Constants.kKEYMaxUnlockedLvl) == Constants.currentLevel)
                PlayerPrefs.SetInt(Constants.kKEYMaxUnlockedLvl, PlayerPrefs.GetInt(Constants.kKEYMaxUnlockedLvl) + 1);
        }
        // Offers the rate screen after even-indexed levels (0, 2, 4, …) until the rate button
        // stores RateUs = 1.
        if (Constants.currentLevel % 2 == 0 && PlayerPrefs.GetInt("RateUs") == 0)
        {
            GamePlayUIManager.instance._RateUsScreen.SetActive(true);

            //Log rate Us
            GVAnalyticsManager.instance.LogEvent(GVAnalyticsManager.GVAnalyticsEvent.RateUsInGame);
        }
        GVAdsManager.instance.ShowInterstitial();
        string sample = "mode_0_session_1_complete/fail";
        if (_currentMode._haveLevels)
        {
            GVAnalyticsManager.instance.LogEvent(GVAnalyticsManager.GVAnalyticsEvent.LevelComplete, (Constants.currentLevel + 1));
        }
        else
        {
            Constants.SetSessionValue();
            sample = "mode_" + Constants.gameMode + "_session_" + Constants.GetSessionValue() + "_complete";
            GVAnalyticsManager.instance.LogEvent(sample);
        }
    }

    /// <summary>
    /// Wipes every PlayerPrefs key, so values such as the highest unlocked level and RateUs start
    /// over.
    /// </summary>
    public void ResetPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    IEnumerator TempCour()
    {
        yield return new WaitForSeconds(0.01f);
    }
}

/*
 * Drives the gameplay screens and on-screen counters. Start freezes time and shows the objective
 * screen, and its OK button is what calls GamePlayManager.OnStartGame. The pause, level-complete,
 * level-fail and rate handlers each take a button index and then reload GamePlay or MainMenu,
 * resume play, or continue after a rewarded video. Every frame, Update fills a parking image while
 * the tracked VehicleTriggerHandler reports parkingFlag. SwitchPlayer swaps between character,
 * car, the level's vehicle and plane by enabling one control set and activating one object. All of
 * it relies on GamePlayManager.instance, SwitchControls.instance and GameModeParameters being
 * ready.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class GamePlayUIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; GamePlayManager's end coroutines use it to reach the fail, complete and rate
    /// screens.
    /// </summary>
    public static GamePlayUIManager instance;

    public GameObject _ObjectiveScreen;
    public GameObject _PauseScreen;
    public GameObject _LevelFailScreen;
    public GameObject _LevelCompltScreen;
    public GameObject _RateUsScreen;
    public GameObject _LoadingScreen;
    public GameObject _counterImage;
    public GameObject _watchVideoScreen;
    public GameObject _fadePanel;
    public GameObject rccCanvas;
    public GameObject tpcControls;
    public GameObject bikeControls;
    public GameObject _airCraftCanvas;
    public GameObject _helicopterCanvas;

    public Text _timerText;
    public Text _ObjectiveTxt;
    public Text _passengersCounterText;
    public Text _coinsText;

    public GameObject timeIncMsg;
    public GameObject transformationBtn;
    public GameObject parkingImage;
    public GameObject planeTip;
    public GameObject WhetherPanel;
    public RCC_Camera rcc_camera;
    /// <summary>
    /// The vehicle whose parkingFlag drives the parking image. Start sets it, and Update replaces
    /// it with the RCC camera's player car while LevelParams.ParkingCheck is 2.
    /// </summary>
    VehicleTriggerHandler vTH;

    /// <summary>
    /// Sets timeScale to 1 as it closes the panel, so gameplay resumes even if time was frozen.
    /// </summary>
    public void WheatherPanelOff()
    {
        Time.timeScale = 1;
        WhetherPanel.SetActive(false);
    }

    void Awake()
    {
        instance = this;

    }
    void Start()
    {
        // Reads the current level's objective from the active mode, so GamePlayManager.Awake must
        // already have set instance.
        SetObjective(GamePlayManager.instance.modes[Constants.gameMode].GetComponent<GameModeParameters>().objectiveString[Constants.currentLevel]);
        // Time stays frozen behind the objective screen until GamePlayManager.OnStartGame sets it
        // back to 1.
        Time.timeScale = 0;
        _ObjectiveScreen.SetActive(true);
        // Takes the vehicle for the current level from the mode, which may still be inactive. An
        // on-foot level without a vehicle leaves vTH null, and Update shows no parking state.
        GameObject vehicle = GamePlayManager.instance.modes[Constants.gameMode].GetComponent<GameModeParameters>().vehicles[Constants.currentLevel];
        vTH = vehicle != null ? vehicle.GetComponent<VehicleTriggerHandler>() : null;
    }

    void Update()
    {
        if (LevelParams.ParkingCheck == 2)
        {
            // Looking the component up every frame follows whichever car the RCC camera currently
            // targets.
            vTH = rcc_camera.playerCar.transform.GetComponent<VehicleTriggerHandler>();
        }
        if (vTH != null && vTH.parkingFlag)
        {
            parkingImage.SetActive(true);
            // Adds 0.01 per frame, so a full fill of 1 takes 100 frames, about 1.7 seconds at 60
            // fps; Image keeps fillAmount within 0 to 1.
            parkingImage.GetComponent<Image>().fillAmount += 0.01f;
        }
        else
        {
            parkingImage.SetActive(false);
            // Dropping the flag resets the progress, so the next parking attempt starts from
            // empty.
            parkingImage.GetComponent<Image>().fillAmount = 0;
        }
    }

    public void GTRateUS_OnBtnClicked(int btnNo)
    {
        if (SoundController.instance != null)
        {
            SoundController.instance.playNormalClickSound();
        }
        // btnNo 0 is the decline button and 1 the rate button; any other value only plays the
        // click sound.
        if (btnNo == 0)
        {
            _RateUsScreen.SetActive(false);
            GVAnalyticsManager.instance.LogEvent(GVAnalyticsManager.GVAnalyticsEvent.RateUsNo);
        }
        else if (btnNo == 1)
        {
            // RateUs = 1 stops GamePlayManager.LevelEndWait from showing this screen again.
            PlayerPrefs.SetInt("RateUs", 1);
            Application.OpenURL("market://details?id=" + Application.identifier);
            PlayerPrefs.SetInt("ratepref", 20);
            _RateUsScreen.SetActive(false);
            GVAnalyticsManager.instance.LogEvent(GVAnalyticsManager.GVAnalyticsEvent.RateUsYes);
        }
    }

    public void GTPause_OnBtnClicked(int btnNo)
    {
        if (SoundController.instance != null)
        {
            SoundController.instance.playNormalClickSound();
        }
        // 0 restarts GamePlay and 1 opens the main menu, leaving timeScale at 0 for the new scene
        // to reset; any other value resumes play.
        if (btnNo == 0)
        {
            _LoadingScreen.SetActive(true);
            SceneManager.LoadScene("GamePlay");
        }
        else if (btnNo == 1)
        {
            _LoadingScreen.SetActive(true);
            SceneManager.LoadScene("MainMenu");
        }
        else
        {
            Time.timeScale = 1;
            _PauseScreen.SetActive(false);
            // Takes the control type from LevelParams.instance, so the current level's LevelParams
            // must exist.
            SwitchControls.instance.Enable(LevelParams.instance.playerType);
        }
    }

    public void GTLevelComplete_OnBtnClicked(int btnNo)
    {
        if (SoundController.instance != null)
        {
            SoundController.instance.playNormalClickSound();
        }

        // Shown for all three buttons, since each one loads a scene.
        _LoadingScreen.SetActive(true);
        if (btnNo == 0)
        {
            SceneManager.LoadScene("GamePlay");
        }
        else if (btnNo == 1)
        {
            SceneManager.LoadScene("MainMenu");
        }
        else
        {
            // Advances to the next level while one remains, otherwise returns to the menu; with
            // TOTAL_LEVELS 10, index 8 loads level 9 and index 9 goes to the menu.
            if (Constants.currentLevel < (Constants.TOTAL_LEVELS - 1))
            {
                Constants.currentLevel++;
                SceneManager.LoadScene("GamePlay");
            }
            else
            {
                SceneManager.LoadScene("MainMenu");
            }
        }
    }

    public void GTLevelFail_OnBtnClicked(int btnNo)
    {
        if (SoundController.instance != null)
        {
            SoundController.instance.playNormalClickSound();
        }

        if (btnNo == 0)
        {
            _LoadingScreen.SetActive(true);
            SceneManager.LoadScene("GamePlay");
        }
        else if (btnNo == 1)
        {
            // The fail screen stays up until the rewarded video reports completion.
            RewardedVideoToCountinue();
        }
        else
        {
            _LoadingScreen.SetActive(true);
            SceneManager.LoadScene("MainMenu");
        }
    }

    public void GTObjectiveControl_OnOKClicked()
    {
        if (SoundController.instance != null)
        {
            SoundController.instance.playNormalClickSound();
        }
        _ObjectiveScreen.SetActive(false);
        // Spawning and the timer start only from here, so nothing moves until the objective screen
        // is dismissed.
        GamePlayManager.instance.OnStartGame();

    }

    public void PauseBtnClicked()
    {
        if (SoundController.instance != null)
        {
            SoundController.instance.playNormalClickSound();
        }

        // Shows an interstitial for the pause location before freezing time.
        GVAdsManager.instance.showChartboostInterstitial(GVAdsManager.GVCBLocation.Pause);
        Time.timeScale = 0;
        _PauseScreen.SetActive(true);
    }

    public void SetObjective(string text)
    {
        _ObjectiveTxt.text = text;
    }

    public void SetPassengersCounterTextValue()
    {
        if (Constants.gameMode == 0)
        {
            // Mode 0 shows progress against the level's passenger target, e.g. 3/5; other modes
            // show the count alone.
            _passengersCounterText.text = Constants.GetPassengersCountValue() + "/" + GameModeParameters.instance.noOfPassengers[Constants.currentLevel];
        }
        else
        {
            _passengersCounterText.text = Constants.GetPassengersCountValue() + "";
        }
    }

    public void PlayHornSound()
    {
        SoundController.instance.hornSound();
    }

    //Rewarded Video To Countinue
    private void RewardedVideoToCountinue()
    {
        // Continues only when the ads manager reports the completion string as the callback. Any
        // other result leaves the fail screen up.
        GVAdsManager.instance.ShowRewardedVideo(new GVAdsManager.OnRewardedComplete(delegate (string network, string callback) {
            if (callback == "incentivized_result_complete")
            {
                CountinueFunc();
            }
        }));
    }

    private void CountinueFunc()
    {
        GamePlayManager.instance.videoFlag = true;
        // Restarts the timer from the level's full play time with true as its second argument,
        // where OnStartGame passes false.
        timeController.instance.startTimerLevel(GameModeParameters.instance.playTime[Constants.currentLevel], true);
        Time.timeScale = 1f;
        _LevelFailScreen.SetActive(false);
        WatchVideoPanelDisable();
        // Re-enables the control set the level started with, since GameOverWait disabled all
        // controls; a playerType outside these four leaves them disabled.
        if (LevelParams.instance.playerType == SwitchControls.Type.character)
        {
            SwitchControls.instance.Enable(SwitchControls.Type.character);
        }
        else if (LevelParams.instance.playerType == SwitchControls.Type.vehicle)
        {
            SwitchControls.instance.Enable(SwitchControls.Type.vehicle);
        }
        else if (LevelParams.instance.playerType == SwitchControls.Type.bike)
        {
            SwitchControls.instance.Enable(SwitchControls.Type.bike);
        }
        else if (LevelParams.instance.playerType == SwitchControls.Type.plane)
        {
            SwitchControls.instance.Enable(SwitchControls.Type.plane);
        }
    }

    public void WatchVideoPanelEnable()
    {
        _watchVideoScreen.SetActive(true);
    }
    public void WatchVideoPanelDisable()
    {
        _watchVideoScreen.SetActive(false);
    }

    public void ResetPassengerCounter()
    {
        Constants.SetPassengersCountValue(0);
        // Clears the stored count before redrawing, so the label reads 0, or 0/target in mode 0.
        instance.SetPassengersCounterTextValue();
    }

    public void SetGamePlayCoinsCounterText()
    {
        _coinsText.text = playerPrefz.getCash() + "";
    }

    IEnumerator WaitForTimeIncMsg()
    {
        timeIncMsg.SetActive(true);
        SoundController.instance.playTimeIncSound();
        // Waits in scaled time, so while timeScale is 0 the message stays up until time runs
        // again.
        yield return new WaitForSeconds(2);
        timeIncMsg.SetActive(false);
    }
    public void TimeIncrementWork()
    {
        StartCoroutine(WaitForTimeIncMsg());

    }
    public void ImageFading()
    {
        _fadePanel.SetActive(true);
        // The byte values are scaled to Color's 0..1 range: a translucent green.
        _fadePanel.GetComponent<Image>().color = new Color(000 / 255f, 255 / 255f, 044 / 255f, 50 / 255f);
    }
    public void TransformationBtnAppearance(bool flag)
    {
        transformationBtn.SetActive(flag);
    }
    public void PlayerTransformation()
    {
        // An active character means the player is on foot and the character's handler performs the
        // transformation; otherwise the vehicle's handler does.
        int activePlayer = 1;
        if (!GamePlayManager.instance._currentCharacter.activeSelf)
        {
            activePlayer = 0;
        }
        if (activePlayer == 0)
        {
            GamePlayManager.instance._currentVehicle.GetComponent<VehicleTriggerHandler>().PlayerTransformationWork();
        }
        if (activePlayer == 1)
        {
            GamePlayManager.instance._currentCharacter.GetComponent<CharacterTriggerHandler>().PlayerTransformationWork();
        }
    }
    /// <summary>
    /// no 0 is the character, 1 the car, 2 the level's _currentVehicle and 3 the plane. Each case
    /// enables one control type, disables the other three and activates only the matching object.
    /// Spawn points are always entry 0 of GameModeParameters, whatever the current level.
    /// </summary>
    public void SwitchPlayer(int no)
    {
        if (no == 0)
        {
            SwitchControls.instance.Enable(SwitchControls.Type.character);
            SwitchControls.instance.Disable(SwitchControls.Type.bike);
            SwitchControls.instance.Disable(SwitchControls.Type.vehicle);
            SwitchControls.instance.Disable(SwitchControls.Type.plane);
            GamePlayManager.instance._currentCharacter.transform.position = GameModeParameters.instance._characterPos[0].position;
            GamePlayManager.instance._currentCharacter.SetActive(true);
            GamePlayManager.instance._currentVehicle.SetActive(false);
            GamePlayManager.instance.car.SetActive(false);
            GamePlayManager.instance.plane.SetActive(false);
        }
        else if (no == 1)
        {
            SwitchControls.instance.Enable(SwitchControls.Type.vehicle);
            SwitchControls.instance.Disable(SwitchControls.Type.bike);
            SwitchControls.instance.Disable(SwitchControls.Type.character);
            SwitchControls.instance.Disable(SwitchControls.Type.plane);
            GamePlayManager.instance.car.transform.position = GameModeParameters.instance._carPos[0].position;
            GamePlayManager.instance._currentCharacter.SetActive(false);
            GamePlayManager.instance._currentVehicle.SetActive(false);
            GamePlayManager.instance.car.SetActive(true);
            GamePlayManager.instance.plane.SetActive(false);
        }
        else if (no == 2)
        {
            SwitchControls.instance.Enable(SwitchControls.Type.bike);
            SwitchControls.instance.Disable(SwitchControls.Type.vehicle);
            SwitchControls.instance.Disable(SwitchControls.Type.character);
            SwitchControls.instance.Disable(SwitchControls.Type.plane);
            GamePlayManager.instance._currentVehicle.transform.position = GameModeParameters.instance._carPos[0].position;
            GamePlayManager.instance._currentVehicle.transform.rotation = GameModeParameters.instance._carPos[0].rotation;
            GamePlayManager.instance._currentCharacter.SetActive(false);
            GamePlayManager.instance._currentVehicle.SetActive(true);
            GamePlayManager.instance.car.SetActive(false);
            GamePlayManager.instance.plane.SetActive(false);
        }
        else if (no == 3)
        {
            SwitchControls.instance.Enable(SwitchControls.Type.plane);
            SwitchControls.instance.Disable(SwitchControls.Type.bike);
            SwitchControls.instance.Disable(SwitchControls.Type.character);
            SwitchControls.instance.Disable(SwitchControls.Type.vehicle);
            GamePlayManager.instance.plane.transform.position = GameModeParameters.instance._carPos[0].position;
            GamePlayManager.instance.plane.transform.rotation = GameModeParameters.instance._carPos[0].rotation;
            GamePlayManager.instance._currentCharacter.SetActive(false);
            GamePlayManager.instance._currentVehicle.SetActive(false);
            GamePlayManager.instance.car.SetActive(false);
            GamePlayManager.instance.plane.SetActive(true);
        }
    }
}

/*
 * Drives the gameplay scene through text commands and checks the UI, timers, saved progress and
 * logged output across levels and game modes. Each test first calls Start, which resets the shared
 * static state, sets the mode and level, and rebuilds the scene. It then feeds command lines
 * through Run and asserts on the GamePlayUIManager and GamePlayManager singletons. Console output
 * goes to a fresh StringWriter on every Start, so log assertions see only the current scene's
 * sound, analytics and scene-loading messages.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the scene with the example's GamePlayScene and drives it by the example's commands.
public class GamePlayTests
{
    /// <summary>
    /// Command line that presses OK on the objective screen. Most tests send it first because the
    /// objective screen keeps timeScale at 0 until it is pressed.
    /// </summary>
    const string OK = "GamePlayUIManager GTObjectiveControl_OnOKClicked";
    /// <summary>
    /// Replaced on every Start. Tests can share this static writer only because the assembly
    /// attribute above turns off parallel test runs.
    /// </summary>
    static StringWriter log;

    static GamePlayUIManager UI { get { return GamePlayUIManager.instance; } }
    static GamePlayManager GM { get { return GamePlayManager.instance; } }

    // The scripts and the engine stand-in keep static state: every test starts from a clean one.
    static void Start(int mode, int level)
    {
        // Clears saved cash, unlocked level and rate-us values so progress assertions start from
        // zero.
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        LevelParams.ParkingCheck = 0;
        LevelParams.Morecars_st = LevelParams.ParkingPoint_ST = LevelParams.onetimechk = false;
        // Nulling the singletons means no instance from a previous test remains when the scene is
        // rebuilt.
        LevelParams.instance = null;
        GameModeParameters.instance = null;
        Constants.gameMode = mode;
        Constants.currentLevel = level;
        // Redirected before Build so that anything logged while the scene is built lands in the
        // new log.
        Console.SetOut(log = new StringWriter());
        // Comes after the mode and level are set, so the scene is built for them.
        GamePlayScene.Build();
    }

    static void Run(params string[] lines)
    {
        // Commands run in order, and lines such as "wait 1.5" advance time between the others. The
        // order of lines in one call is therefore the order of events.
        foreach (string line in lines) GamePlayScene.Command(line);
    }

    static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    [Fact]
    public void StartingALevelPlacesThePlayerAndCountsDown()
    {
        Start(0, 0);
        Assert.True(UI._ObjectiveScreen.activeSelf);
        Assert.Equal("Level 1: park at the checkpoint", UI._ObjectiveTxt.text);
        Assert.Equal(0, Time.timeScale);
        // With the 60-second limit, 1.5 seconds of play is expected to show 58 on the timer.
        Run(OK, "wait 1.5");
        Assert.False(UI._ObjectiveScreen.activeSelf);
        Assert.Equal(GameModeParameters.instance._carPos[0].position, Find("Vehicle0").transform.position);
        Assert.Equal("58", UI._timerText.text);
        Assert.True(UI.rccCanvas.activeSelf && GM._RccCamera.activeSelf);
        Transform arrow = Find("Vehicle0Arrow").transform;
        // Only the y and z parts of the arrow's forward vector are compared, to 4 decimal places,
        // against the unit vector toward the checkpoint.
        Vector3 expected = (Find("Checkpoint0").transform.position - arrow.position).normalized;
        Assert.Equal(expected.y, arrow.forward.y, 4);
        Assert.Equal(expected.z, arrow.forward.z, 4);
        Assert.Contains("Sound: gamePlayBG (loop)", log.ToString());
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Theory]
    [InlineData(0, "rccCanvas", "_RccCamera")]
    [InlineData(1, "tpcControls", "_TPCCamera")]
    [InlineData(2, "bikeControls", "_BikeCamera")]
    [InlineData(3, "_airCraftCanvas", "_AirCraftCamera")]
    public void EachPlayerTypeTurnsOnItsOwnControls(int level, string controls, string camera)
    {
        Start(0, level);
        Run(OK);
        string[] all = { "rccCanvas", "tpcControls", "bikeControls", "_airCraftCanvas" };
        // Exactly one of the four control objects may be found, and it must be the one for this
        // level's player type.
        Assert.Equal(new[] { controls }, all.Where(name => Find(name) != null));
        Assert.NotNull(Find(camera));
        if (level == 1)
        {
            Assert.True(Find("Character1").activeSelf);
            Assert.False(GM._currentVehicle.activeSelf);
            Assert.Equal(GameModeParameters.instance._carPos[1].position, GM._currentVehicle.transform.position);

            // An on-foot level may have no vehicle in its slot.
            GameModeParameters.instance.vehicles[1] = null;
            // Rerunning Start with the slot emptied checks that the on-foot setup copes with a
            // null vehicle without logging an exception.
            Run("GamePlayUIManager Start", "wait 0.1");
            Assert.DoesNotContain("Exception", log.ToString());
        }
    }

    [Fact]
    public void FreeDriveShowsTheVehicleCameraAndPassengers()
    {
        Start(1, 0);
        Run(OK);
        Assert.NotNull(Find("FreeVehicle"));
        Assert.True(GM._RccCamera.activeSelf);
        Assert.All(Enumerable.Range(0, 3), i => Assert.NotNull(Find("Passenger" + i)));

        // Staying in the checkpoint for 7.5 seconds completes a free drive and logs the mode-1
        // session completion.
        Run("enter FreeVehicle Checkpoint0", "wait 7.5");
        Assert.True(UI._LevelCompltScreen.activeSelf);
        Assert.Contains("Analytics: mode_1_session_1_complete", log.ToString());
        Assert.Equal("0$", UI._LevelCompltScreen.GetComponent<Text>().text);
    }

    [Fact]
    public void RunningOutOfTimeFailsTheLevelOneSecondLater()
    {
        Start(0, 0);
        // At 60.5 seconds the timer reads 0, but the fail screen is not up yet. After 0.6 more
        // seconds (61.1 in all) it shows, so the delay lies between 0.5 and 1.1 seconds.
        Run(OK, "wait 60.5");
        Assert.Equal("0", UI._timerText.text);
        Assert.False(UI._LevelFailScreen.activeSelf);
        Run("wait 0.6");
        Assert.True(UI._LevelFailScreen.activeSelf);
        Assert.False(UI.rccCanvas.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("Analytics: LevelFailed 1", log.ToString());

        Start(1, 0);
        Run(OK, "wait 121.1");
        Assert.Contains("Analytics: mode_1_session_1_fail", log.ToString());
    }

    [Fact]
    public void FailScreenContinuesAfterTheVideoOrRetries()
    {
        Start(0, 0);
        // GameOver is called directly after 10 seconds of play, then 1.1 seconds pass to cover the
        // fail screen's delay.
        Run(OK, "wait 10", "GamePlayManager GameOver", "wait 1.1");
        Assert.True(UI._LevelFailScreen.activeSelf);
        // Button 1 continues: the screen closes, time runs again and the timer is back to the full
        // 60 seconds.
        Run("GamePlayUIManager GTLevelFail_OnBtnClicked 1");
        Assert.False(UI._LevelFailScreen.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("60", UI._timerText.text);
        Assert.True(UI.rccCanvas.activeSelf);

        // Button 0 retries by loading the GamePlay scene, which brings the objective screen back.
        Run("GamePlayUIManager GTLevelFail_OnBtnClicked 0");
        Assert.Contains("LoadScene GamePlay", log.ToString());
        Assert.True(UI._ObjectiveScreen.activeSelf);
    }

    [Fact]
    public void ParkingCompletesTheLevelAndPays()
    {
        Start(0, 0);
        Image image = UI.parkingImage.GetComponent<Image>();
        // One second in the spot fills the parking image past half.
        Run(OK, "enter Vehicle0 Checkpoint0", "wait 1");
        Assert.True(UI.parkingImage.activeSelf);
        Assert.True(image.fillAmount > 0.5f);
        // Leaving the spot hides the image and resets its fill to 0, so the hold must start over.
        Run("exit Vehicle0 Checkpoint0", "wait 0.1");
        Assert.False(UI.parkingImage.activeSelf);
        Assert.Equal(0, image.fillAmount);
        // 3.9 seconds in the spot is not enough and 4.1 is, so completion needs roughly four
        // unbroken seconds.
        Run("enter Vehicle0 Checkpoint0", "wait 3.9");
        Assert.False(UI._LevelCompltScreen.activeSelf);
        Run("wait 0.2");
        Assert.True(UI._LevelCompltScreen.activeSelf);
        // Finishing level 0 pays 200 cash and raises the saved unlocked level to 1.
        Assert.Equal(200, playerPrefz.getCash());
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.kKEYMaxUnlockedLvl));
        Assert.True(UI._RateUsScreen.activeSelf);
        // Exactly one match, so the completion event is logged once per finish.
        Assert.Single(Regex.Matches(log.ToString(), "Analytics: LevelComplete 1"));

        Start(0, 3);
        // With 5 already unlocked, finishing level 3 must not lower the saved value. Level 3 also
        // does not show the rate-us screen.
        PlayerPrefs.SetInt(Constants.kKEYMaxUnlockedLvl, 5);
        Run(OK, "enter Vehicle3 Checkpoint3", "wait 4.1");
        Assert.True(UI._LevelCompltScreen.activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt(Constants.kKEYMaxUnlockedLvl));
        Assert.False(UI._RateUsScreen.activeSelf);
    }

    [Fact]
    public void CompleteScreenShowsTheTimesAndCountsUpTheCash()
    {
        Start(0, 0);
        LevelCompleteScript complete = UI._LevelCompltScreen.GetComponent<LevelCompleteScript>();
        Text cash = UI._LevelCompltScreen.GetComponent<Text>();
        // 3.5 seconds of driving plus 4.1 in the spot is 7.6 seconds, which is expected to show as
        // 8 against the total of 60.
        Run(OK, "wait 3.5", "enter Vehicle0 Checkpoint0", "wait 4.1");
        Assert.Equal("200", complete.coinsText.text);
        Assert.Equal("60", complete.totalTimeText.text);
        Assert.Equal("8", complete.completeTimeText.text);
        // The cash text starts at 0 and counts up: partway after 3 more seconds, and at 200$ after
        // 4.
        Assert.Equal("0", cash.text);
        Run("wait 3");
        Assert.Matches("^[1-9][0-9]*\\$$", cash.text);
        Run("wait 1");
        Assert.Equal("200$", cash.text);
    }

    [Fact]
    public void RateUsYesStoresAndOpensTheStoreNoOnlyCloses()
    {
        Start(0, 0);
        UI._RateUsScreen.SetActive(true);
        Run("GamePlayUIManager GTRateUS_OnBtnClicked 0");
        Assert.False(UI._RateUsScreen.activeSelf);
        // No leaves RateUs at 0 and opens nothing. Yes stores 1 and logs the store link built from
        // Application.identifier.
        Assert.Equal(0, PlayerPrefs.GetInt("RateUs"));
        Assert.DoesNotContain("OpenURL", log.ToString());

        UI._RateUsScreen.SetActive(true);
        Run("GamePlayUIManager GTRateUS_OnBtnClicked 1");
        Assert.False(UI._RateUsScreen.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
        Assert.Contains("OpenURL market://details?id=" + Application.identifier, log.ToString());
    }

    [Fact]
    public void PauseFreezesAndResumeRestoresTheControls()
    {
        Start(0, 2);
        // Pause, then 2 seconds: with timeScale at 0 the timer must not move from 80.
        Run(OK, "GamePlayUIManager PauseBtnClicked", "wait 2");
        Assert.True(UI._PauseScreen.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("80", UI._timerText.text);
        // Turning every control off first shows that resume (button 2) turns the bike controls
        // back on by itself.
        SwitchControls.instance.DisableAllControls();
        Run("GamePlayUIManager GTPause_OnBtnClicked 2");
        Assert.False(UI._PauseScreen.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.True(UI.bikeControls.activeSelf);
    }

    [Fact]
    public void ParkingStagesHandOverToTheNextSpotAndCar()
    {
        Start(0, 5);
        // After 2.1 seconds in the first spot the stage hands over: the first checkpoint and its
        // marker are gone, and the next parking spot becomes checkPoints[0].
        Run(OK, "enter Vehicle5 Checkpoint5", "wait 2.1");
        Assert.Null(Find("Checkpoint5"));
        Assert.Null(Find("Checkpoint5Marker"));
        Assert.Same(Find("Parking5_1"), LevelParams.instance.checkPoints[0]);
        Run("enter Vehicle5 Parking5_1", "wait 4.1");
        Assert.True(UI._LevelCompltScreen.activeSelf);

        Start(0, 4);
        Run(OK, "enter Vehicle4 Checkpoint4", "wait 2.1");
        // Level 4 hands the camera to the next car in turn. The car that parked loses control,
        // TRUCKStand4 is removed, and the newest car can be driven.
        Assert.Same(Find("Vehicle4_1"), UI.rcc_camera.playerCar.gameObject);
        Assert.False(Find("Vehicle4").GetComponent<RCC_CarControllerV3>().canControl);
        Assert.Null(Find("TRUCKStand4"));
        Run("enter Vehicle4_1 Parking4_1", "wait 2.1");
        Assert.Same(Find("Vehicle4_2"), UI.rcc_camera.playerCar.gameObject);
        Assert.True(UI.rcc_camera.playerCar.canControl);
        Assert.Same(Find("Parking4_2"), LevelParams.instance.checkPoints[0]);
        Run("enter Vehicle4_2 Parking4_2", "wait 4.1");
        Assert.True(UI._LevelCompltScreen.activeSelf);
    }

    [Fact]
    public void CutScenesHandOverDelayAndFreeze()
    {
        Start(0, 9);
        // Level 9's cut scene is still up at 2.9 seconds and gone by 3.1, when the driving
        // controls return.
        Run(OK, "wait 2.9");
        Assert.NotNull(Find("CutScene9"));
        Assert.False(UI.rccCanvas.activeSelf);
        Run("wait 0.2");
        Assert.Null(Find("CutScene9"));
        Assert.True(UI.rccCanvas.activeSelf);

        Start(0, 7);
        // On level 7 a cut scene after parking holds back the complete screen: it is not shown at
        // 4.5 seconds but is shown at 5.2.
        Run(OK, "enter Vehicle7 Checkpoint7", "wait 4.5");
        Assert.NotNull(Find("CutScene7"));
        Assert.False(UI._LevelCompltScreen.activeSelf);
        Run("wait 0.7");
        Assert.True(UI._LevelCompltScreen.activeSelf);

        Start(0, 6);
        // On level 6, after the cut scene is gone, the weather panel appears by 17.6 seconds and
        // freezes time until WheatherPanelOff.
        Run(OK, "wait 14.4");
        Assert.Null(Find("CutScene6"));
        Run("wait 3.2");
        Assert.True(UI.WhetherPanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Run("GamePlayUIManager WheatherPanelOff");
        Assert.False(UI.WhetherPanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void HelicopterIsFollowedAndHooksTheCarOnce()
    {
        Start(0, 8);
        Run(OK);
        Assert.True(UI._helicopterCanvas.activeSelf);
        // With the helicopter at (850, 40, 0) the camera is expected at (850, 50, -15), an offset
        // of (0, 10, -15).
        GM.helicopter.transform.position = new Vector3(850, 40, 0);
        Run("wait 0.1");
        Assert.Equal(new Vector3(850, 50, -15), GM._HelicopterCam.transform.position);
        Transform car = Find("Car8").transform;
        // Hooking at the pickup point places the car at (850, 35, 0), 5 units below the
        // helicopter.
        Run("enter CarHook8 PickupPoint8");
        Assert.Equal(new Vector3(850, 35, 0), car.position);
        // Moving the car to local (0, -1, 0) before the second entry tests that entry. Ending at
        // (850, 34, 0) rather than 35 shows the car is left where it is, not hooked again.
        car.localPosition = new Vector3(0, -1, 0);
        Run("enter CarHook8 Checkpoint8");
        Assert.Equal(new Vector3(850, 34, 0), car.position);
    }

    [Fact]
    public void TransformationAndSwitchingShowTheChosenForm()
    {
        Start(0, 0);
        // PlayerTransformation toggles. The first call puts the character where the vehicle is,
        // with on-foot controls, and the second call returns to the vehicle.
        Run(OK, "GamePlayUIManager PlayerTransformation");
        Assert.True(GM._currentCharacter.activeSelf);
        Assert.False(GM._currentVehicle.activeSelf);
        Assert.Equal(GM._currentVehicle.transform.position, GM._currentCharacter.transform.position);
        Assert.True(UI.tpcControls.activeSelf && !UI.rccCanvas.activeSelf);
        Run("GamePlayUIManager PlayerTransformation");
        Assert.True(GM._currentVehicle.activeSelf && !GM._currentCharacter.activeSelf);
        Assert.True(UI.rccCanvas.activeSelf && !UI.tpcControls.activeSelf);

        // SwitchPlayer 3 brings in the plane at the level's start position and hides the vehicle
        // and its controls.
        Run("GamePlayUIManager SwitchPlayer 3");
        Assert.True(GM.plane.activeSelf && UI._airCraftCanvas.activeSelf && GM._AirCraftCamera.activeSelf);
        Assert.False(GM._currentVehicle.activeSelf || UI.rccCanvas.activeSelf);
        Assert.Equal(GameModeParameters.instance._carPos[0].position, GM.plane.transform.position);
    }

    [Fact]
    public void HudCountsPassengersAndShowsTheTimeBonus()
    {
        Start(0, 0);
        // In mode 0 the counter shows passengers out of 3; in mode 1 it shows only the count.
        Constants.SetPassengersCountValue(2);
        // The time-bonus message is expected to be visible at 1.9 seconds and hidden by 2.1.
        Run(OK, "GamePlayUIManager SetPassengersCounterTextValue", "GamePlayUIManager TimeIncrementWork", "wait 1.9");
        Assert.Equal("2/3", UI._passengersCounterText.text);
        Assert.True(UI.timeIncMsg.activeSelf);
        Assert.Contains("Sound: timeInc", log.ToString());
        Run("wait 0.2");
        Assert.False(UI.timeIncMsg.activeSelf);

        Start(1, 0);
        Constants.SetPassengersCountValue(2);
        Run("GamePlayUIManager SetPassengersCounterTextValue");
        Assert.Equal("2", UI._passengersCounterText.text);
    }

    [Fact]
    public void IkPinsAssignedTargetsOnly()
    {
        Start(0, 1);
        GenericIks iks = GM.modes[0].GetComponent<GameModeParameters>().characters[1].GetComponent<GenericIks>();
        // A null target must get weight 0, while assigned targets are pinned at weight 1 and the
        // look-at is on.
        iks.rightFootIK = null;
        Run(OK, "wait 0.1");
        Assert.Equal(1, iks.animator.GetIKPositionWeight(AvatarIKGoal.LeftHand));
        Assert.Equal(iks.leftHandIK.position, iks.animator.GetIKPosition(AvatarIKGoal.LeftHand));
        Assert.Equal(0, iks.animator.GetIKPositionWeight(AvatarIKGoal.RightFoot));
        Assert.Equal(1, iks.animator.lookAtWeight);

        Vector3 pinned = iks.leftHandIK.position;
        // With doNow false, moving the hand target must leave the IK position where it was pinned.
        iks.doNow = false;
        iks.leftHandIK.localPosition = new Vector3(9, 9, 9);
        Run("wait 0.1");
        Assert.Equal(pinned, iks.animator.GetIKPosition(AvatarIKGoal.LeftHand));
    }

    [Fact]
    public void ResetPrefsClearsTheProgress()
    {
        Start(0, 0);
        PlayerPrefs.SetInt(Constants.kKEYMaxUnlockedLvl, 3);
        playerPrefz.setCash(500);
        // ResetPrefs must bring both the unlocked level and the cash back to 0.
        Run("GamePlayManager ResetPrefs");
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.kKEYMaxUnlockedLvl));
        Assert.Equal(0, playerPrefz.getCash());
    }
}

/*
 * Sets up each level's scene and publishes itself as a static singleton in Awake. Start picks the
 * optional flows: a helicopter camera, a two-step pickup with spare parking spots, a three-car
 * relay, and on level 6 a timed cutscene followed by a weather panel. Other code moves the flows
 * forward by setting the static ParkingCheck counter. Update watches that counter and, at each
 * step, switches the active parking spot, points checkPoints[0] at it and, in the relay, hands
 * control to the next car.
 */
using System.Collections;
using UnityEngine;

public class LevelParams : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last LevelParams to wake is the one other scripts reach.
    /// </summary>
    public static LevelParams instance = null;

    public SwitchControls.Type playerType;
    public GameObject[] checkPoints;
    public GameObject[] standingPassengers;
    public GameObject[] sittingPassengers;

    public int cashReward = 200;

    [Header("More than One Car")]
    public bool Morecars;
    public RCC_Camera rcc_camera;
    public static bool Morecars_st;
    public GameObject[] Cars;
    public GameObject[] extraparkings;
    /// <summary>
    /// Step counter that Start resets to 0; Update acts when it reads 1 or 2, and nothing in this
    /// class raises it.
    /// </summary>
    public static int ParkingCheck;
    public bool Booltruckstand;
    public GameObject TRUCKStand;

    [Header("Car PickupPoint")]
    public bool ParkingPoint;
    public static bool ParkingPoint_ST;


    public bool Helicopter;
    public FollowTargetCamera Helicam;
    public GameObject Helicop;

    [Header("Level CutScene")]
    public bool OnLast;

    [Header("Level CutScene")]
    public bool _haveCutScene;
    public float _cutSceneDuration;
    public GameObject _cutScene;
    /// <summary>
    /// Gate for each relay step: this class only clears it, so each step runs only while other code
    /// has it set true.
    /// </summary>
    public static bool onetimechk;

    void Awake()
    {
        instance = this;

        // The range is inclusive: levels 8, 9 and 10 show the helicopter canvas.
        if (Constants.currentLevel >= 8 && Constants.currentLevel <= 10)
        {
            GamePlayUIManager.instance._helicopterCanvas.SetActive(true);
        }

        Application.targetFrameRate = 300;
    }
    void Start()
    {
        if (Constants.currentLevel == 6)
        {
            StartCoroutine(WeatherPanelCour());
        }

        if (Helicopter)
        {
            Helicam.Target = Helicop.transform;
        }

        if (ParkingPoint)
        {
            ParkingPoint_ST = ParkingPoint;
            ParkingCheck = 0;
            // The second spot stays hidden until ParkingCheck reaches 1.
            extraparkings[1].SetActive(false);
        }

        if (Morecars)
        {
            extraparkings[0].SetActive(true);
            extraparkings[1].SetActive(false);
            extraparkings[2].SetActive(false);

            // Only Cars[0] stays drivable, so Cars and extraparkings each need at least three
            // entries.
            Cars[1].GetComponent<RCC_CarControllerV3>().canControl = false;
            Cars[2].GetComponent<RCC_CarControllerV3>().canControl = false;

            Morecars_st = Morecars;
            checkPoints[0] = extraparkings[0];
            ParkingCheck = 0;
            Debug.Log("active 0");
        }


    }

    IEnumerator WeatherPanelCour()
    {
        // WaitForSeconds runs on scaled time, so once timeScale is set to 0 below, any scaled wait
        // in the scene stalls until the time scale is raised again.
        yield return new WaitForSeconds(14.5f);
        PlayCutScene();
        yield return new WaitForSeconds(_cutSceneDuration);
        GamePlayUIManager.instance.WhetherPanel.SetActive(true);
        Time.timeScale = 0;
    }

    private void Update()
    {
        // Clearing ParkingPoint_ST makes this a one-time step even while ParkingCheck stays at 1.
        if (ParkingPoint && ParkingPoint_ST && ParkingCheck == 1)
        {
            extraparkings[0].GetComponent<MapMarker>().hide();
            extraparkings[0].SetActive(false);

            extraparkings[1].SetActive(true);
            checkPoints[0] = extraparkings[1];
            ParkingPoint_ST = false;
        }
        if (Morecars)
        {
            if(ParkingCheck == 1 && onetimechk)
            {
                extraparkings[1].SetActive(true);
                checkPoints[0] = extraparkings[1];
                extraparkings[0].SetActive(false);
                // The level's own vehicle is found by the current level number and loses control
                // so Cars[1] can take over.
                GameModeParameters.instance.vehicles[Constants.currentLevel].GetComponent<RCC_CarControllerV3>().canControl = false;
                if (RCC_SceneManager.Instance)
                {
                    RCC_SceneManager.Instance.RegisterPlayer(Cars[1].GetComponent<RCC_CarControllerV3>(), true);
                }
                Cars[1].GetComponent<VehicleTriggerHandler>().Arrow.GetComponent<ArrowPointing>().SetTarget(instance.checkPoints[0].transform);
                if (Booltruckstand)
                {
                    TRUCKStand.SetActive(false);
                }
                Debug.Log("active 1");
                onetimechk = false;
            }
            if (ParkingCheck == 2 && onetimechk)
            {
                extraparkings[2].SetActive(true);
                checkPoints[0] = extraparkings[2];

                Morecars_st = false;
                extraparkings[1].SetActive(false);
                Cars[1].GetComponent<RCC_CarControllerV3>().canControl = false;

                if (RCC_SceneManager.Instance)
                {
                    RCC_SceneManager.Instance.RegisterPlayer(Cars[2].GetComponent<RCC_CarControllerV3>(), true);
                }
                Cars[2].GetComponent<VehicleTriggerHandler>().Arrow.GetComponent<ArrowPointing>().SetTarget(instance.checkPoints[0].transform);
                Debug.Log("active 2");
                onetimechk = false;

            }


        }
    }











    IEnumerator WaitForCutScene()
    {
        // Shows the cutscene for _cutSceneDuration, then turns on controls for playerType and
        // shows relay spot 0 again.
        _cutScene.SetActive(true);
        yield return new WaitForSeconds(_cutSceneDuration);
        _cutScene.SetActive(false);
        SwitchControls.instance.Enable(playerType);
        if (Morecars)
        {
            extraparkings[0].SetActive(true);
        }
    }
    public void PlayCutScene()
    {
        if (Morecars)
        {
            // Spot 0 stays hidden for as long as the cutscene runs.
            extraparkings[0].SetActive(false);
        }

        StartCoroutine(WaitForCutScene());
    }


}

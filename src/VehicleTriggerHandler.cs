using UnityEngine;

/// <summary>
/// On every drivable vehicle. Staying parked for 2 seconds of game time clears the parking stage:
/// the next stage follows if the level has one, else the level is complete.
/// </summary>
public class VehicleTriggerHandler : MonoBehaviour
{
    public GameObject Arrow;
    [HideInInspector]
    public bool parkingFlag;
    float parkedTime;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == Constants.tagParking)
        {
            parkingFlag = true;
            parkedTime = 0;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == Constants.tagParking)
        {
            parkingFlag = false;
        }
    }

    void Update()
    {
        if (!parkingFlag)
        {
            return;
        }
        parkedTime += Time.deltaTime;
        if (parkedTime < 2)
        {
            return;
        }
        parkingFlag = false;
        if (LevelParams.Morecars_st || LevelParams.ParkingPoint_ST)
        {
            LevelParams.ParkingCheck++;
            LevelParams.onetimechk = true;
        }
        else
        {
            GamePlayManager.instance.GameComplete();
        }
    }

    /// <summary>
    /// The player steps out: the character appears where the vehicle stands and takes the controls.
    /// </summary>
    public void PlayerTransformationWork()
    {
        GameObject character = GamePlayManager.instance._currentCharacter;
        character.transform.position = transform.position;
        character.SetActive(true);
        gameObject.SetActive(false);
        SwitchControls.instance.DisableAllControls();
        SwitchControls.instance.Enable(SwitchControls.Type.character);
    }
}

// Stand-in for the car-controller asset (RCC): no driving physics. A car only says whether the
// player controls it, the camera which car it follows, and the scene manager makes a car the player.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true;
}

public class RCC_Camera : MonoBehaviour
{
    public RCC_CarControllerV3 playerCar;
}

public class RCC_SceneManager : MonoBehaviour
{
    public static RCC_SceneManager Instance;
    public RCC_Camera activePlayerCamera;

    void Awake()
    {
        Instance = this;
    }

    public void RegisterPlayer(RCC_CarControllerV3 car, bool controllable)
    {
        car.canControl = controllable;
        activePlayerCamera.playerCar = car;
        Debug.Log("RCC: player car " + car.gameObject.name);
    }
}

/*
 * Activates each object in standingPassengers; a null array throws.
 */
using UnityEngine;

public class PassengersHandler : MonoBehaviour
{
    public GameObject[] standingPassengers;

    public void StandingPassengerEnabling()
    {
        foreach (GameObject passenger in standingPassengers)
        {
            passenger.SetActive(true);
        }
    }
}

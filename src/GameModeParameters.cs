using UnityEngine;

/// <summary>
/// One per game mode. Levelled modes index every array by the level number; the others use slot 0.
/// </summary>
public class GameModeParameters : MonoBehaviour
{
    public static GameModeParameters instance;

    public bool _haveLevels;
    public GameObject[] levels;
    public GameObject[] characters;
    public GameObject[] vehicles;
    public Transform[] _characterPos;
    public Transform[] _carPos;
    public int[] playTime;
    public int[] noOfPassengers;
    public string[] objectiveString;

    void Awake()
    {
        instance = this;
    }
}

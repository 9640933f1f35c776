using UnityEngine;

/// <summary>
/// The main menu's choice, the level's time and the keys kept in PlayerPrefs.
/// </summary>
public class Constants
{
    public static int gameMode;
    public static int currentLevel;
    public static int timeCount;

    public const int TOTAL_LEVELS = 10;
    public const string kKEYMaxUnlockedLvl = "MaxUnlockedLevel";
    // Tag of parking spots and checkpoints.
    public const string tagParking = "Parking";

    public static void SetSessionValue()
    {
        PlayerPrefs.SetInt("Session", GetSessionValue() + 1);
    }

    public static int GetSessionValue()
    {
        return PlayerPrefs.GetInt("Session");
    }

    public static void SetPassengersCountValue(int count)
    {
        PlayerPrefs.SetInt("PassengersCount", count);
    }

    public static int GetPassengersCountValue()
    {
        return PlayerPrefs.GetInt("PassengersCount");
    }
}

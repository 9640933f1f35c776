using UnityEngine;

/// <summary>
/// The level's countdown, on scaled time. It stands still behind the level-complete screen and
/// ends the game once it reaches zero.
/// </summary>
public class timeController : MonoBehaviour
{
    public static timeController instance;

    float timeLeft;
    bool running;

    void Awake()
    {
        instance = this;
    }

    public void startTimerLevel(int seconds, bool continued)
    {
        timeLeft = seconds;
        running = true;
        ShowTime();
    }

    public int GetCurrentTime()
    {
        return (int)timeLeft;
    }

    void Update()
    {
        if (!running || GamePlayUIManager.instance._LevelCompltScreen.activeSelf)
        {
            return;
        }
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            timeLeft = 0;
            running = false;
            GamePlayManager.instance.GameOver();
        }
        ShowTime();
    }

    void ShowTime()
    {
        GamePlayUIManager.instance._timerText.text = GetCurrentTime() + "";
    }
}

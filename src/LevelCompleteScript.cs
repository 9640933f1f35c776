/*
 * Fills the level-complete panel's texts each time it is enabled: current cash, the level's play
 * time, and the time used. The time used is play time minus timeController's current time, e.g.
 * 120 − 45 shows 75.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCompleteScript : MonoBehaviour
{
    public Text coinsText;
    public Text totalTimeText;
    public Text completeTimeText;

    void OnEnable()
    {
        SetCoinsText();
        SetTotalTimeText();
        SetCompleteTimeText();
    }

    void SetCoinsText()
    {
        coinsText.text = playerPrefz.getCash() + "";
    }

    void SetTotalTimeText()
    {
        totalTimeText.text = GameModeParameters.instance.playTime[Constants.currentLevel] + "";
    }
    void SetCompleteTimeText()
    {
        int completeTime = GameModeParameters.instance.playTime[Constants.currentLevel] - timeController.instance.GetCurrentTime();
        completeTimeText.text = completeTime + "";
    }
}

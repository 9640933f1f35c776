/*
 * Reads and writes the cash total under the key Cash; an unset value reads 0.
 */
using UnityEngine;

public class playerPrefz
{
    public static int getCash()
    {
        return PlayerPrefs.GetInt("Cash");
    }

    public static void setCash(int cash)
    {
        PlayerPrefs.SetInt("Cash", cash);
    }
}

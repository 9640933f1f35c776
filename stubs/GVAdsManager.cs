// Stand-in for the game's ad service (interstitials, Chartboost, rewarded videos). No ad is shown:
// each call logs what was asked, and a rewarded video counts as watched to the end.
using UnityEngine;

public class GVAdsManager : MonoBehaviour
{
    public static GVAdsManager instance;

    public enum GVCBLocation { Pause }

    public delegate void OnRewardedComplete(string network, string callback);

    void Awake()
    {
        instance = this;
    }

    public void RequestInterstitial()
    {
        Debug.Log("Ads: interstitial requested");
    }

    public void ShowInterstitial()
    {
        Debug.Log("Ads: interstitial shown");
    }

    public void showChartboostInterstitial(GVCBLocation location)
    {
        Debug.Log("Ads: Chartboost interstitial at " + location);
    }

    public void ShowRewardedVideo(OnRewardedComplete onComplete)
    {
        Debug.Log("Ads: rewarded video watched to the end");
        onComplete("StandInNetwork", "incentivized_result_complete");
    }
}

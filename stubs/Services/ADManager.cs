// Stand-in for the ad service: no ad is shown; an interstitial is logged and a rewarded video counts as watched.
using System;
using UnityEngine;

public class ADManager
{
    public static ADManager Instance = new ADManager();

    public void OpenAd(string placement)
    {
        Debug.Log("interstitial ad: " + placement);
    }

    public void ShowRewardedVideo(Action<bool, string> onDone)
    {
        onDone(true, "stand-in");
    }
}

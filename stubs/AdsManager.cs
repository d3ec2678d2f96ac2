// Stand-in for the ad service (AdsManager): prints the ad it would show instead of showing one.
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    void Awake()
    {
        if (Instance == null) Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    public void ShowVideo() => Engine.Print("ad: interstitial video");

    public void ShowRewardedVideo(Action onRewarded)
    {
        Engine.Print("ad: rewarded video");
        if (onRewarded != null) onRewarded();
    }
}

// Stand-in for the ad networks' wrapper: no ad is shown; it counts and prints what would be.
// A rewarded video plays to its end at once while the internet is reachable, unless a test turns
// videos off.
using System;
using UnityEngine;

public class AdsAll
{
    public static AdsAll Instance { get; } = new AdsAll();
    public int interstitialsRequested, interstitialsShown, videosShown;
    public bool videosAvailable = true;

    public void RequestInterstitial()
    {
        interstitialsRequested++;
        Console.WriteLine("[ads] interstitial requested");
    }

    public void ShowInterstitial()
    {
        interstitialsShown++;
        Console.WriteLine("[ads] interstitial shown");
    }

    // True when the video was watched to its end.
    public bool ShowRewardedVideo()
    {
        if (!videosAvailable || Application.internetReachability == NetworkReachability.NotReachable)
        {
            Console.WriteLine("[ads] rewarded video not available");
            return false;
        }
        videosShown++;
        Console.WriteLine("[ads] rewarded video watched");
        return true;
    }
}

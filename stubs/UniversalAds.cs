// Stand-in for the ad service's UniversalAds: shows no ad, logs that, and loads the scene.
using UnityEngine;

public static class UniversalAds
{
    public static void LoadExperienceAd(string sceneName)
    {
        Debug.Log("UniversalAds stand-in: no experience ad shown before " + sceneName);
        Application.LoadLevel(sceneName);
    }
}

/*
 * After one second of scaled time, either hands ApplicationModel.nextScene to
 * UniversalAds.LoadExperienceAd when showExperienceAd is set, or loads that scene directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwitchToVRManager : MonoBehaviour
{
	IEnumerator Start ()
    {
        yield return new WaitForSeconds(1);

        if(ApplicationModel.showExperienceAd)
        {
            UniversalAds.LoadExperienceAd(ApplicationModel.nextScene);
        }
        else
        {
            Application.LoadLevel(ApplicationModel.nextScene);
        }
    }
}

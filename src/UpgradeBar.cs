/*
 * Drives a row of UpgradeBarSegment objects from a PlayerUpgrade. Initialize labels each segment
 * and sets its lit state instantly, while FillBarSegments relights them later and animates only
 * the segments that turn on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an upgrade's levels as segments; levels up to CurrentUpgradeLevel are lit.
/// </summary>
public class UpgradeBar : MonoBehaviour
{
    public List<UpgradeBarSegment> segments;

    int activeSegments = 0;

    public void Initialize(PlayerUpgrade playerUpgrade)
    {
        for (int i = 0; i < segments.Count; i++)
        {
            // Segment i stands for level i + 1, so it is lit when i is below CurrentUpgradeLevel.
            int levelNumber = i + 1;
            segments[i].Initialize(levelNumber, playerUpgrade.GetValueForLevel(levelNumber), playerUpgrade.UpgradeSymbol);

            if(i < playerUpgrade.CurrentUpgradeLevel)
            {
                segments[i].Activate(true, false);
            }
            else {
                segments[i].Activate(false, false);
            }
        }
    }

    public void FillBarSegments(PlayerUpgrade playerUpgrade)
    {
        for (int i = 0; i < segments.Count; i++)
        {          
            if (i < playerUpgrade.CurrentUpgradeLevel)
            {
                // Going from level 2 to 4, segments 0 and 1 are already lit and snap, while 2 and
                // 3 fade in.
                segments[i].Activate(true, !segments[i].IsActive);
            }
            else {
                segments[i].Activate(false, false);
            }
        }        
    }
}

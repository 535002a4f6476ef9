/*
 * The water level's counters: checkTime counts finished and restarted levels (an interstitial every
 * 8th finish), failCount the restarts.
 */
using UnityEngine;

public class WaterFactory : MonoBehaviour
{
    public static int checkTime;
    public static int failCount;
}

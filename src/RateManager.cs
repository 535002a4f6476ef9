/*
 * Asks once for a store rating. It counts passed levels and restarts in PlayerPrefs; CheckShowRate
 * asks (through the SDK, for the build's store channel when the SDK knows it) once five levels are
 * passed with fewer restarts than passes, and records "RateShown".
 */
using BelviNia.Rate;
using UnityEngine;

public class RateManager : Five.Singleton<RateManager>
{
    public void AddLevelCount()
    {
        PlayerPrefs.SetInt("RateLevelCount", PlayerPrefs.GetInt("RateLevelCount", 0) + 1);
    }

    public void AddRestartCount()
    {
        PlayerPrefs.SetInt("RateRestartCount", PlayerPrefs.GetInt("RateRestartCount", 0) + 1);
    }

    public void CheckShowRate()
    {
        int levels = PlayerPrefs.GetInt("RateLevelCount", 0);
        if (PlayerPrefs.HasKey("RateShown") || levels < 5 || PlayerPrefs.GetInt("RateRestartCount", 0) >= levels)
        {
            return;
        }
        PlayerPrefs.SetInt("RateShown", 1);
        RateApp.Channel channel;
        if (System.Enum.TryParse(TJApp.channel, out channel))
        {
            TJSDKBase.Instance.RateGame(channel);
        }
    }
}

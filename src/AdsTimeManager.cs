/*
 * Keeps ad cooldowns and the ad-free flag in PlayerPrefs. SetTimer stamps the current time under a
 * key when an ad plays. CdOver reports the cooldown as over when no stamp exists, or when more
 * than the given minutes have passed, and deletes the stamp in that case.
 */
using UnityEngine;
/// <summary>
/// 广告频控
/// </summary>
public class AdsTimeManager : Singleton<AdsTimeManager>
{
 
    /// <summary>
    /// Stored as bool text, and a missing key parses as the default false. Every assignment, true
    /// or false, also calls TJAds.RemoveBanner.
    /// </summary>
    public static bool NoAd {
        set {
            PlayerPrefs.SetString("NOAD", value.ToString());
            TJAds.RemoveBanner(new TJAds.Param());
        }

        get
        {
            return bool.Parse(PlayerPrefs.GetString("NOAD", false.ToString()));
        }
    }

    bool HasTimer(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    /// <summary>
    /// 记录广告播放的时间
    /// </summary>
    /// <param name="key">如："ReViveTimer"</param>
    public void SetTimer(string key)
    {
        //播放广告的时候调用;
        PlayerPrefs.SetString(key, System.DateTime.Now.ToString());
    }

    /// <summary>
    /// 比较当前时间和广告播放的时间，超过多少分钟返回true
    /// </summary>
    /// <param name="key">广告类型</param>
    /// <param name="minutes">时间</param>
    /// <returns></returns>
    public bool CdOver(string key, int minutes)
    {
        //判断广告是否过了冷却期
        if (!HasTimer(key))
            return true;
        // The comparison is strictly greater-than: with minutes 5, exactly 5 elapsed minutes still
        // returns false.
        if ((System.DateTime.Now - GetTimer(key)).TotalMinutes > minutes)
        {
            DeleteTimer(key);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取记录
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    System.DateTime GetTimer(string key)
    {
        return System.Convert.ToDateTime(PlayerPrefs.GetString(key));
    }

    void DeleteTimer(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }




}

/*
 * A lazily created singleton holding the coin and hint balances and the VIP membership dates, all
 * read from and written to PlayerPrefs. Setting either balance reads the old stored value, writes
 * the new one, then raises the matching static event with both values, which is how the counters
 * animate. The VIP end is StartTime plus the VipType day count, and CheckVipOver clears the
 * membership keys once that moment has passed.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class CoinData
{
    private static CoinData instance;
    public static CoinNumChange CoinChangeEvent;
    public static HintNumChange HintChangeEvent;

    public delegate void CoinNumChange(int oldNum, int NewNum);
    public delegate void HintNumChange(int oldNum, int NewNum);

    public static CoinData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CoinData();
                instance.InitData();
            }
            return instance;

        }

    }
    int payType = 1;
    public int PayType
    {
        get
        {
            // The stored value is shifted down by one for callers, and zero or negative reads as
            // 0, so setting 3 returns 2.
            if (payType > 0)
            {
                return payType - 1;
            }
            return 0;
        }
        set
        {
            payType = value;
        }
    }
    public int currentCoinNum
    {
        set
        {
            // Read before the write so listeners get the real previous balance; a += on this
            // property therefore reads, stores, then notifies.
            int oldNum = currentCoinNum;
            PlayerPrefs.SetInt("currentCoinNum", value);
            OnCoinChangeEvent(oldNum, value);
        }
        get
        {
            return PlayerPrefs.GetInt("currentCoinNum",0);
        }
    }

    public int hintNum
    {
        set
        {
            int oldNum = hintNum;
            PlayerPrefs.SetInt("HintNum", value);
            OnHintChangeEvent(oldNum, value);
        }
        get
        {
            // No default is given, so a missing key reads as 0.
            return PlayerPrefs.GetInt("HintNum");
        }
    }
    public static  void OnCoinChangeEvent(int oldNum, int NewNum)
    {
        if (CoinChangeEvent != null)
        {

            CoinChangeEvent(oldNum, NewNum);
        }
    }

    public static void OnHintChangeEvent(int oldNum, int NewNum)
    {
        if (HintChangeEvent != null)
        {

            HintChangeEvent(oldNum, NewNum);
        }
    }
    void InitData()
    {
    }

    System.DateTime startTime;
    public System.DateTime StartTime
    {
        set
        {
            startTime = value;
            PlayerPrefs.SetString("StartTime", startTime.ToString());
        }
        get
        {
            return System.Convert.ToDateTime(PlayerPrefs.GetString("StartTime"));
        }
    }

    System.DateTime overTime;
    /// <summary>
    /// 结束时间
    /// </summary>
    public System.DateTime OverTime
    {
        get
        {
           // Example: a StartTime of noon on day 1 with VipType 7 ends at noon on day 8. Without
           // VipType the offset is 0 days.
           return StartTime.AddDays(PlayerPrefs.GetInt("VipType"));
        }
    }

    System.DateTime lastGetAwardTime;
    public System.DateTime LastGetAwardTime
    {
        set
        {
            lastGetAwardTime = value;
            PlayerPrefs.SetString("LastGetAwardTime", lastGetAwardTime.ToString());
        }
        get
        {
            return System.Convert.ToDateTime(PlayerPrefs.GetString("LastGetAwardTime"));
        }
    }


    public bool CanGetVipDailyAward
    {
        get
        {
            if (!PlayerPrefs.HasKey("LastGetAwardTime"))
            {
                return true;
            }


            // .Days counts whole elapsed days, so the award reopens 24 hours after the last claim,
            // not at midnight.
            return (DateTime.Now - LastGetAwardTime).Days >= 1;
        }
    }

    /// <summary>
    /// 检测会员是否过期
    /// </summary>
    public void CheckVipOver()
    {
        if (DateTime.Now > OverTime)
        {
            //过期删除数据
            PlayerPrefs.DeleteKey("VipType");
            PlayerPrefs.DeleteKey("LastGetAwardTime");
            PlayerPrefs.DeleteKey("StartTime");
            PlayerPrefs.DeleteKey("RemainDays");
            PlayerPrefs.SetString("WeekPack", false.ToString());
            TJAds.freeAd = false;
        }
    }

}

/*
 * Restores in-app purchases when the game starts and tracks a timed VIP state in PlayerPrefs. One
 * persistent GameAddSet registers a handler with TJIap for the 结束 event and then calls
 * TJIap.QueryAll. The handler matches each returned product by name and grants its coins, hints,
 * shop unlocks or VIP days, writes PlayerPrefs flags, and consumes the product. VIP length is
 * stored as a day count under VipType and its start under StartTime. OverTime adds the two, and
 * CheckVipOver clears the VIP keys once that moment has passed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VELMENEX.IO;
using VELMENEX.DevKit;
using DG.Tweening;

public class GameAddSet : MonoBehaviour
{ 
    public static int gameCount = 0;
    /// <summary>
    /// Set by the first Awake only; any later copy destroys itself, so only the first instance
    /// registers the purchase handler and runs the query.
    /// </summary>
    public static GameAddSet instance = null;

    /// <summary>
    /// Written by the StartTime setter, but the getter never reads it and goes to PlayerPrefs
    /// instead.
    /// </summary>
    System.DateTime startTime;
    void Awake()
    {
        // The duplicate check comes before registration, so another GameAddSet created on a scene
        // load neither adds a second handler nor issues a second query.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        TJIap.Param param = new TJIap.Param();

        // The handler receives the products reported for 结束. The switch keys on product.name, so a
        // name with no case grants nothing but is still consumed below.
        param.cbi.Add(VELMENEX.DevKit.EventType.结束, list =>
        {
            foreach (var p in list)
            {
                switch (p.product.name)
                {
                    // Unlocks three shop items and also selects them by writing the same indexes
                    // into LevelData. The purchase flag is stored as the string "True".
                    case "圣诞限时礼包":
                        ShopWater.Unlock(20); 
                        LevelData.Instance.waterColorIndex = 20;
                        ShopLook.Unlock(11);
                        LevelData.Instance.lookIndex = 11;
                        ShopPencel.Unlock(10);
                        LevelData.Instance.pencelIndex = 10;
                        PlayerPrefs.SetString("HasBuyChristmasPack", true.ToString());

                        TJSDKBase.Instance.ShowToast("恢复购买成功");

                        // Each pack case jumps to the Start scene with a 0.5 fade. The coin, card
                        // and level cases stay on the current scene.
                        FadeManager.Instance.JumpScene("Start", 0.5f);
                        break;
                    case "新手礼包":
                        CoinData.Instance.currentCoinNum += 500;
                        CoinData.Instance.hintNum += 1;
                        ShopWater.Unlock(5);
                        PlayerPrefs.SetString("GHPack", true.ToString());

                        TJSDKBase.Instance.ShowToast("恢复购买成功");

                        FadeManager.Instance.JumpScene("Start", 0.5f);
                        break;
                    case "超值礼包":
                        CoinData.Instance.currentCoinNum += 500;
                        CoinData.Instance.hintNum += 2;
                        ShopWater.Unlock(4);
                        PlayerPrefs.SetInt("Pack1", 1);

                        TJSDKBase.Instance.ShowToast("恢复购买成功");

                        FadeManager.Instance.JumpScene("Start", 0.5f);
                        break;
                    case "精品礼包":
                        CoinData.Instance.currentCoinNum += 3000;
                        CoinData.Instance.hintNum += 5;
                        ShopWater.Unlock(6);
                        PlayerPrefs.SetInt("Pack2", 1);

                        TJSDKBase.Instance.ShowToast("恢复购买成功");

                        FadeManager.Instance.JumpScene("Start", 0.5f);
                        break;
                    case "臻品礼包":
                        CoinData.Instance.currentCoinNum += 5600;
                        CoinData.Instance.hintNum += 9;
                        ShopLook.Unlock(9);
                        PlayerPrefs.SetInt("Pack3", 1);

                        TJSDKBase.Instance.ShowToast("恢复购买成功");

                        FadeManager.Instance.JumpScene("Start", 0.5f);
                        break;
                    case "贪吃礼包":
                        CoinData.Instance.currentCoinNum += 10000;
                        CoinData.Instance.hintNum += 16;
                        ShopLook.Unlock(7);
                        ShopLook.Unlock(10);
                        PlayerPrefs.SetInt("Pack4", 1);

                        TJSDKBase.Instance.ShowToast("恢复购买成功");

                        FadeManager.Instance.JumpScene("Start", 0.5f);
                        break;
                    case "300金币":
                        CoinData.Instance.currentCoinNum += 300;
                        // The key defaults to "True", so the first 300 purchase adds 300 + 60 =
                        // 360, and setting the flag to "False" makes later ones add only 300.
                        // Every coin tier's first-purchase bonus is 20% of its base, e.g. 10800
                        // gives 2160.
                        if (bool.Parse(PlayerPrefs.GetString("FirstPay_Coin0", true.ToString())))
                        {
                            CoinData.Instance.currentCoinNum += 60;
                            PlayerPrefs.SetString("FirstPay_Coin0", false.ToString());
                        }

                        TJSDKBase.Instance.ShowToast("恢复购买成功");
                        break;
                    case "650金币":
                        CoinData.Instance.currentCoinNum += 650;
                        if (bool.Parse(PlayerPrefs.GetString("FirstPay_Coin1", true.ToString())))
                        {
                            PlayerPrefs.SetString("FirstPay_Coin1", false.ToString());
                            CoinData.Instance.currentCoinNum += 130;
                        }

                        TJSDKBase.Instance.ShowToast("恢复购买成功");
                        break;
                    case "1120金币":
                        CoinData.Instance.currentCoinNum += 1120;
                        if (bool.Parse(PlayerPrefs.GetString("FirstPay_Coin2", true.ToString())))
                        {
                            PlayerPrefs.SetString("FirstPay_Coin2", false.ToString());
                            CoinData.Instance.currentCoinNum += 224;
                        }

                        TJSDKBase.Instance.ShowToast("恢复购买成功");
                        break;
                    case "3800金币":
                        CoinData.Instance.currentCoinNum += 3800;
                        if (bool.Parse(PlayerPrefs.GetString("FirstPay_Coin3", true.ToString())))
                        {
                            PlayerPrefs.SetString("FirstPay_Coin3", false.ToString());
                            CoinData.Instance.currentCoinNum += 760;
                        }

                        TJSDKBase.Instance.ShowToast("恢复购买成功");
                        break;
                    case "10800金币":
                        CoinData.Instance.currentCoinNum += 10800;
                        if (bool.Parse(PlayerPrefs.GetString("FirstPay_Coin4", true.ToString())))
                        {
                            PlayerPrefs.SetString("FirstPay_Coin4", false.ToString());
                            CoinData.Instance.currentCoinNum += 2160;
                        }

                        TJSDKBase.Instance.ShowToast("恢复购买成功");
                        break;
                    case "16000金币":
                        CoinData.Instance.currentCoinNum += 16000;
                        if (bool.Parse(PlayerPrefs.GetString("FirstPay_Coin5", true.ToString())))
                        {
                            PlayerPrefs.SetString("FirstPay_Coin5", false.ToString());
                            CoinData.Instance.currentCoinNum += 3200;
                        }

                        TJSDKBase.Instance.ShowToast("恢复购买成功");
                        break;
                    case "三日卡":
                        // VipType holds the card's length in days (3, 7 or 30), which OverTime
                        // adds to the stored start time.
                        PlayerPrefs.SetInt("VipType", 3);
                        CoinData.Instance.StartTime = DateTime.Now;

                        TJSDKBase.Instance.ShowToast("恢复购买成功");
                        break;
                    case "周卡":
                        PlayerPrefs.SetInt("VipType", 7);
                        CoinData.Instance.StartTime = DateTime.Now;

                        TJSDKBase.Instance.ShowToast("恢复购买成功");
                        break;
                    case "月卡":
                        PlayerPrefs.SetInt("VipType", 30);
                        CoinData.Instance.StartTime = DateTime.Now;

                        TJSDKBase.Instance.ShowToast("恢复购买成功");
                        break;
                    case "每日首充":
                        CoinData.Instance.currentCoinNum += 1000;
                        CoinData.Instance.hintNum += 2;
                        ShopPencel.UnlockRandomPencil();

                        TJSDKBase.Instance.ShowToast("恢复购买成功");
                        break;
                    case "2元解锁关卡":
                        // HighestCurrent holds two comma-separated numbers. The second is kept and
                        // the first is replaced with 100, so "12,7" becomes "100,7". Without the
                        // key, nothing is written.
                        int levelIndex0 = 1;
                        if (PlayerPrefs.HasKey("HighestCurrent"))
                        {
                            string str = PlayerPrefs.GetString("HighestCurrent");
                            string[] parts = str.Split(',');
                            levelIndex0 = int.Parse(parts[1]);
                            PlayerPrefs.SetString("HighestCurrent", "100," + levelIndex0);
                            PlayerPrefs.SetInt("DDUnlock", 1);
                        }
                        break;
                    case "周礼包":
                        // Grants the same 7-day VIP as 周卡, and also turns on TJAds.freeAd and the
                        // WeekPack flag that GetIsWeekPack reads.
                        PlayerPrefs.SetInt("VipType", 7);
                        CoinData.Instance.StartTime = DateTime.Now;
                        TJAds.freeAd = true;
                        PlayerPrefs.SetString("WeekPack", "True");

                        TJSDKBase.Instance.ShowToast("恢复购买成功");
                        break;

                }
                // Runs after every product, whether or not a case matched its name.
                TJIap.Consume(p);
            }
        });
        TJIap.QueryAll(param); 
        // VIP expiry is checked only here, at startup, and only when a VIP type is stored.
        if (PlayerPrefs.HasKey("VipType"))
        {
            CheckVipOver();
        }
    }

    /// <summary>
    /// The VIP end is the stored start plus VipType days, e.g. a start at noon on day 1 with
    /// VipType 7 ends at noon on day 8. If VipType is absent, GetInt returns 0 and OverTime equals
    /// StartTime.
    /// </summary>
    public DateTime OverTime
    {
        get
        {
            return StartTime.AddDays(PlayerPrefs.GetInt("VipType"));
        }
    }

	/// <summary>
	/// Saved with DateTime.ToString and read back with Convert.ToDateTime. Both use the current
	/// culture, so the stored string must be parsed under the same culture it was written in.
	/// </summary>
	public DateTime StartTime
	{
        get { return Convert.ToDateTime(PlayerPrefs.GetString("StartTime")); }
        set
        {
            startTime = value;
            PlayerPrefs.SetString("StartTime", startTime.ToString());
        }
    }

    public void CheckVipOver()
    {
        // Compares against local time. After expiry it removes VipType, StartTime,
        // LastGetAwardTime and RemainDays, sets WeekPack to "False" and turns off free ads.
        if (DateTime.Now > OverTime)
        {
            PlayerPrefs.DeleteKey("VipType");
            PlayerPrefs.DeleteKey("LastGetAwardTime");
            PlayerPrefs.DeleteKey("StartTime");
            PlayerPrefs.DeleteKey("RemainDays");
            PlayerPrefs.SetString("WeekPack", false.ToString());
            TJAds.freeAd = false;
        }
    }

    public bool GetIsWeekPack()
    {
        // Requires an exact match on "True", the form written by the 周礼包 case and by
        // true.ToString(). The "False" written on expiry, or any other value, returns false.
        if(PlayerPrefs.GetString("WeekPack") == "True")
        {
            return true;
        }
        return false;
    }
}

/*
 * Wraps the ad, rating and analytics SDK calls behind isOpenAd, which Awake copies from
 * TJCfg.adOpen. Awake also restores the one-time redeem flags from the "REDEEM" preference, stored
 * as one 'y' or 'n' character per code family, and the rating flag from "Comment". Start raises
 * the cross-promotion icon above its siblings, starts the banner loop and shows the icon if the
 * SDK has one ready. RedeemCode and CommentToChannel grant rewards through GameFacade, and the
 * static Level* and Event methods forward analytics events.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using BelviNia.TJAndroid.TJMiniAd;

public class AdsManager : MonoBehaviour
{
    public bool isOpenAd = false;
    public bool isOpenComment = true;

    public string[] redeemType;
    private const int codePara1 = 30000;                    //可兑换码范围
    private const int codePara2 = 50000;
    private const int codePara3 = 500000;
    private int isCommented = 0;
    private int gameTimes = 0;
    public CommentType commentType = CommentType.none;
    private string redeemFile = string.Empty;
    private int insertGameTimes = 0;

    //互推广告
    TJDataItem iconDataItem;
    public Image hutuiImg;

    void Awake()
    {
        if (PlayerPrefs.HasKey("REDEEM"))
        {
            redeemFile = PlayerPrefs.GetString("REDEEM");
        }
        else
        {
            redeemFile = "nnn";
        }

        // Each character of the stored string becomes one flag; the default "nnn" gives three
        // unused families, and RedeemCode reads indexes 0 to 2.
        redeemType = new string[redeemFile.Length];

        for (var i = 0; i < redeemType.Length; i++)
        {
            redeemType[i] = redeemFile.Substring(i, 1);
        }

        if (PlayerPrefs.HasKey("Comment"))
        {
            isCommented = PlayerPrefs.GetInt("Comment");
        }
        isOpenAd = TJCfg.adOpen;
    }

    void Start()
    {
        // Making the icon's container the last child draws it above the other UI under the same
        // parent.
        hutuiImg.transform.parent.transform.SetSiblingIndex(hutuiImg.transform.parent.parent.transform.childCount - 1);
        ShowBanner();
        ActiveHuTui();
    }

    void Update()
    {
    }

    public void EnableCommentPanel()
    {
    }

    public void CommentToChannel()
    {
        if (!isOpenAd) { return; }

        switch (commentType)
        {
            case CommentType.oppo:
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.oppo);
                break;
            case CommentType.xiaomi:
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.xiaomi);
                break;
            case CommentType.lenovo:
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.lenovo);
                break;
            case CommentType.baidu:
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.baidu);
                break;
            case CommentType.m4399:
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.m4399);
                break;
            case CommentType.vivo:
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.vivo);
                break;
            case CommentType.qihoo360:
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.qihoo);
                break;
            case CommentType.jiuyou:
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.jiuyou);
                break;
            case CommentType.haoyou:
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.haoyou);
                break;
            default:
                break;
        }

        // Whenever ads are on, the flag is saved and 500 coins are added, whatever commentType is,
        // None included; UpdateCoins receives the new total.
        isCommented = 1;
        PlayerPrefs.SetInt("Comment", isCommented);
        var newCoinNum = GameFacade.Instance.coinNum + 500;
        GameFacade.Instance.UpdateCoins(newCoinNum);
        GameFacade.Instance.passPanel.UpdateCoins(newCoinNum);
    }

    /// <summary>
    /// Accepts an 11-character code made of a 5-letter family prefix and a 6-character number. Each
    /// family redeems once, and its 'y' flag is saved back to "REDEEM". Example: "BNHXX000042"
    /// parses to 42, which is within 1 to codePara3, so if redeemType[1] is "n" it calls
    /// RedeemGift(1, 300) and "nnn" becomes "nyn". A wrong length, a non-numeric number, an unknown
    /// prefix, an out-of-range number or a used family all return false.
    /// </summary>
    public bool RedeemCode(string codeStr)
    {
        if (codeStr.Length != 11)
        {
            return false;
        }

        var codestr1 = codeStr.Substring(0, 5);
        var codestr2 = codeStr.Substring(5, 6);

        int para;

        if (!int.TryParse(codestr2, out para))
        {
            return false;
        }
        else
        {
            para = int.Parse(codestr2);
        }


        if (codestr1 == "ANHXX")
        {
            // The lower bound of 1 rejects zero and signed negatives such as "-00005", which
            // TryParse accepts.
            if (para >= 1 && para <= codePara1 && redeemType[0] == "n")
            {
                GameFacade.Instance.RedeemGift(1, 500);
                redeemType[0] = "y";
                PlayerPrefs.SetString("REDEEM", redeemType[0] + redeemType[1] + redeemType[2]);
                return true;
            }
        }
        else if (codestr1 == "BNHXX")
        {
            if (para >= 1 && para <= codePara3 && redeemType[1] == "n")
            {
                GameFacade.Instance.RedeemGift(1, 300);
                redeemType[1] = "y";
                PlayerPrefs.SetString("REDEEM", redeemType[0] + redeemType[1] + redeemType[2]);
                return true;
            }
        }
        else if (codestr1 == "CNHXX")
        {
            if (para >= 1 && para <= codePara2 && redeemType[2] == "n")
            {
                GameFacade.Instance.RedeemGift(2, 4);
                redeemType[2] = "y";
                PlayerPrefs.SetString("REDEEM", redeemType[0] + redeemType[1] + redeemType[2]);
                return true;
            }
        }
        else
        {
            return false;
        }

        return false;
    }

    /// <summary>
    /// 展示插屏
    /// </summary>
    public void ShowInsert()
    {
        if (!isOpenAd)
        {
            return;
        }

        // Only every second call shows an interstitial: the first call makes the counter 1, the
        // second makes it 2, shows the ad and resets it to 0. While GetIsWeekPack is true the
        // counter keeps rising without showing or resetting.
        insertGameTimes++;
        if (insertGameTimes >= 2 && !GameAddSet.instance.GetIsWeekPack())
        {
            insertGameTimes = 0;
            TJAds.ShowNormal(new TJAds.Param());
        }
    }

    /// <summary>
    /// 展示激励视频
    /// </summary>
    public void ShowIncent(Action<bool> act = null)
    {
        if (!isOpenAd)
        {
            return;
        }
        
        // The first registered event passes true to act and the second passes false; with ads off
        // act is never called.
        var param = new TJAds.Param();
        param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
        {
            if (act != null)
            {
                act(true);
            }
        });
        param.cbi.Add(VELMENEX.DevKit.EventType.没有广告, () =>
        {
            if (act != null)
            {
                act(false);
            }
        });

        TJAds.ShowReward(param);
    }

    /// <summary>
    /// 展示banner
    /// </summary>
    public void ShowBanner()
    {
        if (!isOpenAd) {
            return;
        }
        if (!GameAddSet.instance.GetIsWeekPack())
        {
            StartCoroutine(IeShowBanner());
        }
    }

    /// <summary>
    /// Shows the banner 5 s after starting and then every 125 s (the 120 s wait plus the next 5 s
    /// wait), for as long as this object runs the coroutine.
    /// </summary>
    IEnumerator IeShowBanner()
    {
        while (true)
        {
            yield return new WaitForSeconds(5);
            TJAds.ShowBanner(new TJAds.Param()
            {
                place = TJAds.Place.默认
            });
            yield return new WaitForSeconds(120);
        }
    }


    /// <summary>
    /// 活检互推图标
    /// </summary>
    public void ActiveHuTui() {
        Debug.Log("展示互推广告");
        if (!isOpenAd) { return; }
        if (TJCfg.adOpen)
        {
            Debug.Log("展示互推广告" + TJMain.Instance.isIconReady());
            // The icon is shown only when the SDK reports one ready; its data is kept in
            // iconDataItem for ShowHuTui to open later.
            if (TJMain.Instance.isIconReady())
            {
                iconDataItem = TJMain.Instance.GetIconData();
                hutuiImg.sprite = iconDataItem.iconSprite;
                hutuiImg.gameObject.SetActive(true);
                TJMain.Instance.ShowIconEvent();
            }
        }
        else if (hutuiImg.gameObject.activeInHierarchy)
        {
            CloseHuTui();
        }
    }

    public void ShowHuTui()
    {
        if (!isOpenAd) { return; }
        // Expects ActiveHuTui to have stored an icon item first.
        TJMain.Instance.OpenIconUrl(iconDataItem);
    }

    public void CloseHuTui()
    {
        if (!isOpenAd) { return; }
        hutuiImg.gameObject.SetActive(false);
        // After the icon is hidden, the SDK is asked to refresh icon data for the next display.
        TJMain.Instance.FreshAdData(ADTYPE.icon);
        TJMain.Instance.FreshIcon();
    }

    public static void LevelStart(string level_id)
    {
        TJGsa.LevelStart(new TJGsa.Param() { id = level_id });
    }
    /// <summary>
    /// 游戏完成
    /// </summary>
    /// <param name="level_id"></param>
    public static void LevelFinish(string level_id)
    {
        TJGsa.LevelFinish(new TJGsa.Param() { id = level_id });
    }

    public static void LevelFail(string level_id)
    {
        TJGsa.LevelFail(new TJGsa.Param() { id = level_id });
    }

    //自定义埋点
    //id 埋点id
    //dic 自定义埋点描述
    //value 自定义埋点值
    public static void Event(string id, string dic = "", string value = "")
    {
        var param = new TJGsa.Param();
        param.id = id;
        // The custom key/value pair is added only for a non-empty dic; value defaults to an empty
        // string.
        if (dic != string.Empty)
        {
            param.dic[dic] = value;
        }

        TJGsa.Event(param);
    }

}

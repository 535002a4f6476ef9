/*
 * Runs the shop screen: tab switching, starting a purchase for the clicked entry, and applying its
 * rewards when the result callback fires. Pay stores the clicked button in clickBtn and hands
 * TJIap a product with callbacks. OnPayResult then switches on that button's name to grant coins,
 * hints, unlocks or VIP state. It also saves flags to PlayerPrefs, refreshes the affected PayItem
 * entries and reports statistics. Pay must come before OnPayResult, and the PlayerPrefs keys
 * written here are the ones PayItem reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using VELMENEX.DevKit;
using Newtonsoft.Json.Linq;

public class PayView : MonoBehaviour
{
    /// <summary>
    /// Set on the first Escape press, so the scene jump is requested only once.
    /// </summary>
    private bool isBackHome;

    /// <summary>
    /// Button from the latest Pay call. OnPayResult reads its name to choose the reward, so a
    /// second Pay before the first result arrives replaces it.
    /// </summary>
    private Button clickBtn;

    public static PayView instance;

    /// <summary>
    /// Tab pages, indexed in step with typeBtns; ChangeType indexes typeBtns for every page, so
    /// that list needs at least as many entries.
    /// </summary>
    public List<GameObject> paytypes = new List<GameObject>();

    public List<Button> typeBtns = new List<Button>();

    public GameObject packageHome;

    public GameObject moneyHome;

    public GameObject vipHome;

    public CoinEffect coinEffect;

    public List<GameObject> firstPay = new List<GameObject>();

    public GameObject tip;

    public GameObject packADButton;

    public GameObject coinADButton;

    static Dictionary<string, int> po;
    /// <summary>
    /// Opens the tab index stored in CoinData and shows the tip only when ads are enabled.
    /// </summary>
    void Awake()
    {
        ChangeType(CoinData.Instance.PayType);
        tip.SetActive(TJCfg.adOpen);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// The button's name must be a tab index, so "2" opens paytypes[2], and int.Parse throws on any
    /// other name. Clicking the tab that is already open does nothing.
    /// </summary>
    public void OnTypeBtnClick(Button btn)
    {
        if (paytypes[int.Parse(btn.name)].activeSelf)
            return;
        ChangeType(int.Parse(btn.name));
    }


    /// <summary>
    /// Activates only the page at index and tints its button with (174, 222, 74) over 255. Every
    /// other page is hidden and its button reset to white, so an index outside the list hides them
    /// all.
    /// </summary>
    public void ChangeType(int index)
    {
        for (int i=0;i<paytypes.Count;i++)
        {
            if (index == i)
            {
                paytypes[i].SetActive(true);
                typeBtns[i].GetComponent<Image>().color = new Color(174f / 255, 222f / 255, 74f / 255);
            }
            else
            {
                paytypes[i].SetActive(false);
                typeBtns[i].GetComponent<Image>().color = new Color(1, 1, 1);
            }
        }
    }
    /// <summary>
    /// Reads price and dsc from the PayItem on the button's parent and builds the purchase request;
    /// the result arrives later through the callbacks.
    /// </summary>
    public void Pay(Button btn)
    {
        var price = btn.transform.parent.GetComponent<PayItem>().price;
        var dsc = btn.transform.parent.GetComponent<PayItem>().dsc;
        clickBtn = btn;

        //记录购买信息
        TJIap.Param p = new TJIap.Param();
        // Only the entry whose dsc equals this text is charged its listed price. Every other entry
        // is sent at 80 percent, so a price of "30" becomes 24. float.Parse throws if price is not
        // a number.
        if (dsc=="新手礼包")
        {
            p.product.price = float.Parse(price);
        }
        else
        {
            p.product.price = float.Parse(price) * 0.8f;
        }
        p.product.name = dsc;
        p.product.description = dsc;
        // The first event type reports success and the second failure. Both closures capture p, so
        // OnPayResult receives the request with its adjusted price.
        p.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () => OnPayResult(true, p));
        p.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () => OnPayResult(false, p));
        TJIap.Purchase(p);
    }

    /// <summary>
    /// On failure it shows a toast and grants nothing. On success the clicked button's name selects
    /// the reward, and an unknown name falls to default but still reaches the event report and
    /// toast below.
    /// </summary>
    public void OnPayResult(bool result, TJIap.Param tp)
    {

        if (!result)
        {
            TJSDKBase.Instance.ShowToast("购买失败");
            return;
        }

        // param feeds the event report after the switch; p feeds the payment report inside each
        // case.
        TJGsa.Param param = new TJGsa.Param();//事件统计
        TJGsa.Param p = new TJGsa.Param();//购买统计
        int num = 0;
        PayItem pi;
        switch (clickBtn.name)
        {
            case "Pack1":
                param.id = "Billing_package";
                param.dic["eventValue"] = "1";
                CoinData.Instance.currentCoinNum += 800;
                CoinData.Instance.hintNum += 2;
                pi= clickBtn.transform.parent.GetComponent<PayItem>();
                // ChangeItemState hides packRemoveGood once the Pack key exists, so this unlock is
                // granted only on the first purchase of the pack.
                if (pi.packRemoveGood != null && pi.packRemoveGood.activeSelf)
                {
                    ShopWater.Unlock(4);
                }
                // The key must be stored before ChangeItemState, which checks HasKey to mark the
                // pack as bought.
                PlayerPrefs.SetInt("Pack1", 1);
                PlayerPrefs.Save();
                pi.ChangeItemState();
                coinEffect.PlayEffect();
                //记录统计
                p.cash = tp.product.price;
                // The reported cash is the adjusted price from Pay, not the listed one.
                p.coin = 800;
                p.id = param.id;
                p.amount = 1;
                TJGsa.Pay(p);
                // Bonus is reported with source 4 in every rewarding case of this method.
                TJGsa.Bonus(new TJGsa.Param() {coin=800,source =4});
                break;
            case "Pack2":
                param.id = "Billing_package";
                param.dic["eventValue"] = "2";
                CoinData.Instance.currentCoinNum += 3000;
                CoinData.Instance.hintNum += 5;
                pi = clickBtn.transform.parent.GetComponent<PayItem>();
                if (pi.packRemoveGood != null && pi.packRemoveGood.activeSelf)
                {
                    ShopWater.Unlock(6);
                }
                PlayerPrefs.SetInt("Pack2", 1);
                PlayerPrefs.Save();
                pi.ChangeItemState();
                coinEffect.PlayEffect();
                //记录统计
                p.cash = tp.product.price;
                p.coin = 3000;
                p.id = param.id;
                p.amount = 1;
                TJGsa.Pay(p);
                TJGsa.Bonus(new TJGsa.Param() { coin = 3000, source = 4 });
                break;
            case "Pack3":
                param.id = "Billing_package";
                param.dic["eventValue"] = "3";
                CoinData.Instance.currentCoinNum += 5600;
                CoinData.Instance.hintNum += 9;
                pi = clickBtn.transform.parent.GetComponent<PayItem>();
                if (pi.packRemoveGood != null && pi.packRemoveGood.activeSelf)
                {
                    ShopWater.Unlock(9);
                }
                PlayerPrefs.SetInt("Pack3", 1);
                PlayerPrefs.Save();
                pi.ChangeItemState();
                coinEffect.PlayEffect();
                //记录统计
                p.cash = tp.product.price;
                p.coin = 5600;
                p.id = param.id;
                p.amount = 1;
                TJGsa.Pay(p);
                TJGsa.Bonus(new TJGsa.Param() { source = 4, coin = 5600 });
                break;
            case "Pack4":
                param.id = "Billing_package";
                param.dic["eventValue"] = "4";
                CoinData.Instance.currentCoinNum += 10000;
                CoinData.Instance.hintNum += 16;
                pi = clickBtn.transform.parent.GetComponent<PayItem>();
                if (pi.packRemoveGood != null && pi.packRemoveGood.activeSelf)
                {
                    // Pack4 unlocks two ShopLook entries instead of one ShopWater entry.
                    ShopLook.Unlock(7);
                    ShopLook.Unlock(10);
                }
                PlayerPrefs.SetInt("Pack4", 1);
                PlayerPrefs.Save();
                pi.ChangeItemState();
                coinEffect.PlayEffect();
                p.cash = tp.product.price;
                p.coin = 10000;
                p.id = param.id;
                p.amount = 1;
                TJGsa.Pay(p);
                TJGsa.Bonus(new TJGsa.Param() { source = 4, coin = 10000 });
                break;
            case "Coin0":
                param.id = "Billing_gold";
                param.dic["eventValue"] = "0";
                CoinData.Instance.currentCoinNum += 300;
                // Every coin entry is refreshed before the first-pay flag is cleared. Only the
                // later call on the clicked entry's PayItem can see the new flag.
                for (int i = 0; i < moneyHome.transform.childCount; i++)
                {
                    moneyHome.transform.GetChild(i).GetComponent<PayItem>().ChangeItemState();
                    num = 300;
                }
                // A first purchase adds 20 percent: 300 plus 60 gives 360 coins, and 360 is also
                // the amount reported.
                if (GetIsFirstPay("Coin0"))
                {
                    SetFirstPay("Coin0",false);
                    CoinData.Instance.currentCoinNum += 60;
                    num = 360;
                }
                pi = clickBtn.transform.parent.GetComponent<PayItem>();
                pi.ChangeItemState();
                coinEffect.PlayEffect();
                //记录统计
                p.cash = tp.product.price;
                p.coin = num;
                p.id = param.id;
                p.amount = 1;
                TJGsa.Pay(p);
                TJGsa.Bonus(new TJGsa.Param() { source = 4, coin = num });
                break;
            case "Coin1":
                param.id = "Billing_gold";
                param.dic["eventValue"] = "1";
                CoinData.Instance.currentCoinNum += 650;
                for (int i = 0; i < moneyHome.transform.childCount; i++)
                {
                    moneyHome.transform.GetChild(i).GetComponent<PayItem>().ChangeItemState();
                    num = 650;
                }
                // The same 20 percent rule: 650 plus 130 makes 780.
                if (GetIsFirstPay("Coin1"))
                {
                    SetFirstPay("Coin1", false);
                    CoinData.Instance.currentCoinNum += 130;
                    num = 780;
                }
                pi = clickBtn.transform.parent.GetComponent<PayItem>();
                pi.ChangeItemState();
                coinEffect.PlayEffect();
                //记录统计
                p.cash = tp.product.price;
                p.coin = num;
                p.id = param.id;
                p.amount = 1;
                TJGsa.Pay(p);
                TJGsa.Bonus(new TJGsa.Param() { source = 4, coin = num });
                break;
            case "Coin2":
                param.id = "Billing_gold";
                param.dic["eventValue"] = "2";
                CoinData.Instance.currentCoinNum += 1120;
                for (int i = 0; i < moneyHome.transform.childCount; i++)
                {
                    moneyHome.transform.GetChild(i).GetComponent<PayItem>().ChangeItemState();
                    num = 1120;
                }
                if (GetIsFirstPay("Coin2"))
                {
                    SetFirstPay("Coin2", false);
                    CoinData.Instance.currentCoinNum += 224;
                    num = 1344;
                }
                pi = clickBtn.transform.parent.GetComponent<PayItem>();
                pi.ChangeItemState();
                coinEffect.PlayEffect();
                //记录统计
                p.cash = tp.product.price;
                p.coin = num;
                p.id = param.id;
                p.amount = 1;
                TJGsa.Pay(p);
                TJGsa.Bonus(new TJGsa.Param() { source = 4, coin = num });
                break;
            case "Coin3":
                param.id = "Billing_gold";
                param.dic["eventValue"] = "3";
                CoinData.Instance.currentCoinNum += 3800;
                for(int i = 0; i < moneyHome.transform.childCount; i++)
                {
                    moneyHome.transform.GetChild(i).GetComponent<PayItem>().ChangeItemState();
                    num = 3800;
                }
                if (GetIsFirstPay("Coin3"))
                {
                    SetFirstPay("Coin3", false);
                    CoinData.Instance.currentCoinNum += 760;
                    num = 4560;
                }
                pi = clickBtn.transform.parent.GetComponent<PayItem>();
                pi.ChangeItemState();
                coinEffect.PlayEffect();
                //记录统计
                p.cash = tp.product.price;
                p.coin = num;
                p.id = param.id;
                p.amount = 1;
                TJGsa.Pay(p);
                TJGsa.Bonus(new TJGsa.Param() { source = 4, coin = num });
                break;
            case "Coin4":
                param.id = "Billing_gold";
                param.dic["eventValue"] = "4";
                CoinData.Instance.currentCoinNum += 10800;
                for (int i = 0; i < moneyHome.transform.childCount; i++)
                {
                    moneyHome.transform.GetChild(i).GetComponent<PayItem>().ChangeItemState();
                    num = 10800;
                }
                // 10800 plus a 2160 bonus gives 12960 on the first purchase.
                if (GetIsFirstPay("Coin4"))
                {
                    SetFirstPay("Coin4", false);
                    CoinData.Instance.currentCoinNum += 2160;
                    num = 12960;
                }
                pi = clickBtn.transform.parent.GetComponent<PayItem>();
                pi.ChangeItemState();
                coinEffect.PlayEffect();
                //记录统计
                p.cash = tp.product.price;
                p.coin = num;
                p.id = param.id;
                p.amount = 1;
                TJGsa.Pay(p);
                TJGsa.Bonus(new TJGsa.Param() { source = 4, coin = num });
                break;
            case "Coin5":
                param.id = "Billing_gold";
                param.dic["eventValue"] = "5";
                CoinData.Instance.currentCoinNum += 16000;
                for (int i = 0; i < moneyHome.transform.childCount; i++)
                {
                    moneyHome.transform.GetChild(i).GetComponent<PayItem>().ChangeItemState();
                    num = 16000;
                }
                if (GetIsFirstPay("Coin5"))
                {
                    SetFirstPay("Coin5", false);
                    CoinData.Instance.currentCoinNum += 3200;
                    num = 19200;
                }
                pi = clickBtn.transform.parent.GetComponent<PayItem>();
                pi.ChangeItemState();
                coinEffect.PlayEffect();
                //记录统计
                p.cash = tp.product.price;
                p.coin = num;
                p.id = param.id;
                p.amount = 1;
                TJGsa.Pay(p);
                TJGsa.Bonus(new TJGsa.Param() { source = 4, coin = num });
                break;
            case "Vip1":
                param.id = "Billing_member";
                param.dic["eventValue"] = "1";
                // 3, 7 and 30 are the values PayItem maps to the sibling whose usingBanner it
                // switches on.
                VipType = 3;
                // Each VIP purchase restarts StartTime at the current time, overwriting any
                // earlier start.
                CoinData.Instance.StartTime = DateTime.Now;
                // Every VIP entry is refreshed, so all of them switch to sold out, not just the
                // clicked one.
                for (int i = 0; i < vipHome.transform.childCount; i++)
                {
                    vipHome.transform.GetChild(i).GetComponent<PayItem>().ChangeItemState();
                }
                break;
            case "Vip2":
                param.id = "Billing_member";
                param.dic["eventValue"] = "2";
                VipType = 7;
                CoinData.Instance.StartTime = DateTime.Now;
                for (int i = 0; i < vipHome.transform.childCount; i++)
                {
                    vipHome.transform.GetChild(i).GetComponent<PayItem>().ChangeItemState();
                }
                break;
            case "Vip3":
                param.id = "Billing_member";
                param.dic["eventValue"] = "3";
                VipType = 30;
                CoinData.Instance.StartTime = DateTime.Now;
                for (int i = 0; i < vipHome.transform.childCount; i++)
                {
                    vipHome.transform.GetChild(i).GetComponent<PayItem>().ChangeItemState();
                }
                break;
            case "Vip4":
                param.id = "Billing_member";
                param.dic["eventValue"] = "4";
                // Stores the same VipType as Vip2. The WeekPack flag makes PayItem light child 3's
                // banner instead of child 1's.
                VipType = 7;
                SetWeekPack("True");
                Debug.Log("7tianlibao");
                CoinData.Instance.StartTime = DateTime.Now;
                // Also sets TJAds.freeAd, which no other case in this switch does.
                TJAds.freeAd = true;
                for (int i = 0; i < vipHome.transform.childCount; i++)
                {
                    vipHome.transform.GetChild(i).GetComponent<PayItem>().ChangeItemState();
                }
                break;
            case "GHPack":
                param.id = "new_package";
                // Writes the "GHPack" key that PayItem tests with HasKey, so the entry turns sold
                // out on refresh. Unlike the packs, its unlock does not depend on packRemoveGood.
                HasBuyGHPack = true;
                CoinData.Instance.currentCoinNum += 500;
                CoinData.Instance.hintNum += 1;
                ShopWater.Unlock(5);
                clickBtn.transform.parent.GetComponent<PayItem>().ChangeItemState();
                coinEffect.PlayEffect();
                //记录统计
                p.cash = tp.product.price;
                p.coin = 500;
                p.id = param.id;
                p.amount = 1;
                TJGsa.Pay(p);
                TJGsa.Bonus(new TJGsa.Param() { source = 4, coin = 500 });
                break;
            default:
                break;
        }
        // Runs for every successful result, including the default case, where param.id was never
        // set.
        TJGsa.Event(param);//事件统计
        // Any successful purchase sets NoAd, VIP or not.
        AdsTimeManager.NoAd = true;
        VELMENEX.DevKit.TJSDKBase.Instance.ShowToast("购买成功");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !isBackHome)
        {
            isBackHome = true;
            Back();
        }
    }
    public void Back()
    {
        SoundManger.Instance.PlaySound("Button");
        FadeManager.Instance.JumpScene("Start", 0.5f);
    }

    public bool HasBuyGHPack
    {
        get
        {
            // Stored as "True" or "False"; a missing key reads as false.
            return bool.Parse(PlayerPrefs.GetString("GHPack", false.ToString()));
        }
        set
        {
            PlayerPrefs.SetString("GHPack", value.ToString());
        }
    }

    bool GetIsFirstPay(string keyName)
    {
        // A missing key reads as true, so each coin entry starts with its first-pay bonus
        // available.
        return bool.Parse(PlayerPrefs.GetString("FirstPay_" + keyName, true.ToString()));
    }

    void SetFirstPay(string keyName,bool value)
    {
        PlayerPrefs.SetString("FirstPay_" + keyName, value.ToString());
    }

    /// <summary>
    /// GetInt returns 0 for a missing key, which is why PayItem tests HasKey rather than the value.
    /// </summary>
    public int VipType
    {
        set
        {
            PlayerPrefs.SetInt("VipType", value);
        }
        get
        {
            return PlayerPrefs.GetInt("VipType");
        }
    }
    /// <summary>
    /// Saves immediately; PayItem compares the stored string with "True".
    /// </summary>
    void SetWeekPack(string str)
    {
        PlayerPrefs.SetString("WeekPack", str);
        Debug.Log("存储值 : " + PlayerPrefs.GetString("WeekPack"));
        PlayerPrefs.Save();
    }
}

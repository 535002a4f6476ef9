/*
 * Runs the week pack purchase panel. Awake wires the buy and back buttons, and OnEnable shows the
 * panel and the remove-ads object only on the huawei channel. Buy starts an in-app purchase; its
 * reward callback grants VIP and ad-free state, and its failure callback only shows a toast.
 * ClosePanel hides the panel. Ownership persists in PlayerPrefs under the VipType and WeekPack
 * keys.
 */
using System;
using VELMENEX.DevKit;
using VELMENEX.DevKit.Game.AD;
using BelviNia;
using UnityEngine;
using UnityEngine.UI;

public class WenkPack : MonoBehaviour {

    [SerializeField]
    GameObject romaveAdsGO;

    [SerializeField]
    GameObject Panel;

    [SerializeField]
    Button buyBtn;
    [SerializeField]
    Button backBtn;

    /// <summary>
    /// Backed by PlayerPrefs, so an unset key reads as 0.
    /// </summary>
    public int VipType
    {
        get { return PlayerPrefs.GetInt("VipType"); }
        set { PlayerPrefs.SetInt("VipType", value); }
    }

    static Action aea;

    private void Awake()
    {
        buyBtn.onClick.AddListener(Buy);

        backBtn.onClick.AddListener(() =>
        {
            ClosePanel();
        });
    }

    private void OnEnable()
    {
        // On any other channel nothing here runs, and Panel and romaveAdsGO keep their current
        // active state.
        if (TJApp.channel=="huawei")
        {
            Panel.SetActive(true);
            if (TJCfg.adOpen)
            {
                romaveAdsGO.SetActive(true);
            }
            else
            {
                romaveAdsGO.SetActive(false);
            }
        }
    }

    void Buy()
    {
        // An already owned pack skips the purchase and only closes the panel.
        if (GameAddSet.instance.GetIsWeekPack())
        {
            ClosePanel();
            return;
        }
        var productid = "16";
        var productname = "周礼包";
        
        var param = new TJIap.Param();
        // The product id string is also used as the price, so the price sent is 16.
        param.product.price = float.Parse(productid);
        param.product.name = productname;
        param.product.description = productname;

        param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
        {
            // The grant sets VIP type 7, stores WeekPack as the string "True" and records
            // StartTime as now.
            VipType = 7;
            PlayerPrefs.SetString("WeekPack", true.ToString());
            GameAddSet.instance.StartTime = System.DateTime.Now;
            TJSDKBase.Instance.ShowToast("购买成功");
            TJAds.freeAd = true;
            FindObjectOfType<StartView>().transform.Find("wenkBtn").gameObject.SetActive(false);
            ClosePanel();
        });
        param.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () =>
        {
            TJSDKBase.Instance.ShowToast("购买失败");
        });

        TJIap.Purchase(param);
    }

    void ClosePanel()
    {
        Debug.Log("关闭窗口");
        // Zero scale and zero alpha hide the panel before the object is deactivated.
        transform.localScale = Vector3.zero;
        GetComponent<CanvasGroup>().alpha = 0;
        transform.gameObject.SetActive(false);
    }
}

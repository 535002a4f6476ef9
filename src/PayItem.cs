/*
 * Restores one shop entry's look from saved PlayerPrefs flags, once in Awake and again whenever
 * PayView calls ChangeItemState after a purchase. The type field picks the branch. Money entries
 * drop their first-pay markers. Package entries become sold out or hide their bonus goods. VIP
 * entries turn sold out while the sibling that matches the saved VIP type shows its usingBanner.
 * The keys read here are the ones PayView writes, so both classes must agree on them.
 */
using DG.Tweening;
using VELMENEX.DevKit;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PayItem : MonoBehaviour
{

    public GameObject firstPayBanner;
    public GameObject firstPayMinus;
    public GameObject packBuyBtn;
    public GameObject packRemoveGood;
    public GameObject packSellOutBtn;
    public GameObject vipBuyBtn;
    public GameObject vipSellOutBtn;
    public GameObject usingBanner;
    public string price;
    public string dsc;
    public PayType type;

    private void Awake()
    {
        ChangeItemState();
    }

    public void ChangeItemState()
    {
        if (type==PayType.Money)
        {
            // A missing key defaults to "True", so the banner and marker stay until "False" is
            // stored under this object's name.
            if (!bool.Parse(PlayerPrefs.GetString("FirstPay_" + gameObject.GetComponent<Button>().name, true.ToString())))
            {
                firstPayBanner.SetActive(false);
                firstPayMinus.SetActive(false);
            }

        }

        // HasKey only tests presence, so any stored value counts as bought, such as PayView's
        // SetInt("Pack1", 1) or the "GHPack" string.
        if (type == PayType.Package&& PlayerPrefs.HasKey(packBuyBtn.name))
        {

            if (packBuyBtn.name == "GHPack")//特殊处理
            {
                packBuyBtn.SetActive(false);
                packSellOutBtn.SetActive(true);
                // Removing the Button stops a sold-out pack from being bought again.
                Destroy(gameObject.GetComponent<Button>());
            }
            else
            {
                // Once hidden, packRemoveGood makes PayView skip the pack's unlock on later
                // purchases.
                packRemoveGood.SetActive(false);
            }
        }

        if (type == PayType.Vip && PlayerPrefs.HasKey("VipType"))
        {
            // On the named channel with ads off, Vip4 is switched on; on other channels it is
            // hidden once a VIP type is saved.
            if (TJApp.channel == "huawei")
            {
                if (!TJCfg.adOpen && name == "Vip4")
                {
                    gameObject.SetActive(true);
                }
            }
            else
            {
                if (name == "Vip4")
                {
                    gameObject.SetActive(false);
                }
            }

            vipBuyBtn.SetActive(false);
            vipSellOutBtn.SetActive(true);
            Destroy(gameObject.GetComponent<Button>());
            // The saved value picks the sibling whose banner lights: 3 maps to child 0 and 30 to
            // child 2. 7 maps to child 1, or to child 3 when WeekPack is "True". Every VIP entry
            // runs this, so the same banner is switched on repeatedly.
            if (PlayerPrefs.GetInt("VipType") == 3)
            {
                transform.parent.GetChild(0).GetComponent<PayItem>().usingBanner.SetActive(true);
            }
            else if (PlayerPrefs.GetInt("VipType") == 7)
            {
                if (PlayerPrefs.GetString("WeekPack") != "True")
                {
                    transform.parent.GetChild(1).GetComponent<PayItem>().usingBanner.SetActive(true);
                }
                else
                {
                    transform.parent.GetChild(3).GetComponent<PayItem>().usingBanner.SetActive(true);
                }
            }
            else if (PlayerPrefs.GetInt("VipType") == 30)
            {
                transform.parent.GetChild(2).GetComponent<PayItem>().usingBanner.SetActive(true);
            }
        }
    }
}

/*
 * The daily paid offer panel. ShowDailyPay opens it at most once per whole day and records the
 * show time in DailyShowPay. Buy issues a purchase priced 8 through TJIap. On the reward event it
 * adds 1000 coins and 2 hints, unlocks a random pencil, plays the coin effect, sets the ad-free
 * flag and closes the panel. On the no-reward event it only shows a failure toast.
 */
using Newtonsoft.Json;
using VELMENEX.DevKit;
using UnityEngine;
using UnityEngine.UI;

public class DailyPay : MonoBehaviour
{
    public GameObject panel;
    public CoinEffect coineffect;
    public GameObject tip;
    
    void Awake()
    {
    }
    static System.Action nf;
    
    public void ShowDailyPay()
    {
        if (!CheckCanShow())
        {
            return;
        }
        // Stamped before the panel opens, so it counts as shown even if the player closes it
        // without buying.
        PlayerPrefs.SetString("DailyShowPay", System.DateTime.Now.ToString());
       
        panel.SetActive(true);
        tip.SetActive(TJCfg.adOpen);

    }
    public void Buy()
    {
        
        TJIap.Param PARAM = new TJIap.Param();
        PARAM.product.price = 8;
        PARAM.product.name = "每日首充";
        PARAM.product.description = "每日首充";
        System.Action ac = () =>
        {
            
            CoinData.Instance.currentCoinNum += 1000;
            CoinData.Instance.hintNum += 2;
            ShopPencel.UnlockRandomPencil();
            coineffect.PlayEffect();
            AdsTimeManager.NoAd = true;
            Close();
            TJSDKBase.Instance.ShowToast("支付成功");
        };
        PARAM.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, ac);
        System.Action nf = ()=>
        {

            TJSDKBase.Instance.ShowToast("支付失败");
        };
        PARAM.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, nf);
        TJIap.Purchase(PARAM);
    }
    public void Close()
    {    
        panel.SetActive(false);
    }

    bool CheckCanShow()
    {
        if (!PlayerPrefs.HasKey("DailyShowPay"))
        {
            return true;
        }
        return (System.DateTime.Now - System.Convert.ToDateTime(PlayerPrefs.GetString("DailyShowPay"))).Days >= 1;
    }
}

/*
 * Shows and hides a purchase window with fade and scale tweens, and starts an in-app purchase with
 * two callbacks: one grants the pack contents, the other only shows a toast. Granting adds 800
 * coins and 2 hints, unlocks item 4, records the purchase in PlayerPrefs, hides the pack button
 * and turns ads off.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PackWindow : MonoBehaviour
{
    public CoinEffect coinEffect;
    public GameObject packBtn;
    public GameObject tip;
    private static System.Action pj;
    public void ShowPackWindow()
    {
        tip.SetActive(TJCfg.adOpen);
        GetComponent<CanvasGroup>().DOFade(1f, 0.5f);
        transform.DOScale(Vector3.one, 0.5f);
    }

    public void Close()
    {
        transform.localScale = Vector3.zero;
        GetComponent<CanvasGroup>().alpha = 0;
    }

    public void GamePay()
    {
        var param = new TJIap.Param();
        param.product.price = 7.2000003f;
        param.product.name = "超值礼包";
        param.product.description = "超值礼包";
        param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
            {
                CoinData.Instance.currentCoinNum += 800;
                CoinData.Instance.hintNum += 2;
                ShopWater.Unlock(4);
                // The saved flag keeps the purchase across sessions; Save writes it to disk
                // immediately instead of waiting for a normal quit.
                PlayerPrefs.SetInt("Pack1", 1);
                PlayerPrefs.Save();
                coinEffect.PlayEffect();
                packBtn.SetActive(false);
                AdsTimeManager.NoAd = true;
                TJSDKBase.Instance.ShowToast("购买成功");
            }
        );
        param.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () =>
        {
            TJSDKBase.Instance.ShowToast("支付失败");
        });
        TJIap.Purchase(param);
    }
}

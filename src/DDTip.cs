/*
 * A locked-level prompt offering an unlock by watching ads or by paying. It starts invisible and
 * scaled to zero, and ShowTip brings it to the front with a half-second fade and scale. The ad
 * button shows only when ads are enabled and the week pack is not owned. Progress is the ADUnlock
 * count in PlayerPrefs: each rewarded ad raises it, and CheckADUnlock shows the matching child of
 * the ad button. At 3 views, HighestCurrent is rewritten and DDUnlock is set. Paying 2 does the
 * same at once.
 */
using DG.Tweening;
using System;
using VELMENEX.DevKit;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DDTip : MonoBehaviour
{
    public GameObject ADUnlockBtn; //广告解锁按钮
    public GameObject tip;
    private void Awake()
    {
        GetComponent<CanvasGroup>().alpha = 0;
        transform.localScale = Vector3.zero;
    }

    public void ShowTip()
    {
        transform.SetAsLastSibling();
        GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        transform.DOScale(Vector3.one, 0.5f);

        ADUnlockBtn.SetActive(TJCfg.adOpen&& !GameAddSet.instance.GetIsWeekPack()); 
        CheckADUnlock();
        tip.SetActive(TJCfg.adOpen);
    }

    /// <summary>
    /// 检测解锁次数
    /// </summary>
    public void CheckADUnlock()
    {
        int unlockMax = 1;
        // At 3 views the level unlocks. HighestCurrent is expected to be "a,b" text: its second
        // number is kept and the first is replaced by 100, so "5,12" becomes "100,12".
        if (PlayerPrefs.GetInt("ADUnlock", 0) == 3)
        {

            //解锁数据
            string highestCurretnStr = PlayerPrefs.GetString("HighestCurrent");
            string[] highestCurretn = highestCurretnStr.Split(',');
            unlockMax = int.Parse(highestCurretn[1]);
            PlayerPrefs.SetString("HighestCurrent", "100," + unlockMax);
            PlayerPrefs.SetInt("DDUnlock", 1);
            Close();
        }
        else
        {
            // Children 0 to 2 of the ad button are progress states, and only the one for the
            // current count is shown.
            for (int i = 0; i < 3; i++)
            {
                if (PlayerPrefs.GetInt("ADUnlock", 0) == i)
                {
                    ADUnlockBtn.transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    ADUnlockBtn.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

   public void ADUnlock()
    {
        TJAds.Param PARAM = new TJAds.Param();
        System.Action ac =()=>
        {
            int unlockTimes = PlayerPrefs.GetInt("ADUnlock", 0);
            unlockTimes++;
            PlayerPrefs.SetInt("ADUnlock", unlockTimes);
            // On the third view this call already rewrites HighestCurrent. The block below then
            // stores the second number plus one, so "5,12" becomes "100,12" and then "100,13".
            CheckADUnlock();
            AdsTimeManager.NoAd = true;
            int unlockMax = 1;
            if (PlayerPrefs.GetInt("ADUnlock", 0) == 3)
            {
                string highestCurretnStr = PlayerPrefs.GetString("HighestCurrent");
                string[] highestCurretn = highestCurretnStr.Split(',');
                unlockMax = int.Parse(highestCurretn[1]);
                PlayerPrefs.SetString("HighestCurrent", "100," + (unlockMax + 1));
                PlayerPrefs.SetInt("DDUnlock", 1);
                Close();
                return;
            }
            // Reached only after the first and second views.
            GameAddSet.gameCount++;

        };
        PARAM.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, ac);
        System.Action action = () => { TJSDKBase.Instance.ShowToast("暂无广告"); };
        PARAM.cbi.Add(VELMENEX.DevKit.EventType.没有广告, action);
        TJAds.ShowReward(PARAM);
    }

    public void JumpToHappyMode()
    {      
        SceneManager.LoadScene("Game");
    }

    public void Close()
    {
        transform.localScale = Vector3.zero;
        GetComponent<CanvasGroup>().alpha = 0;
    }

    public void Unlock()
    {
        TJIap.Param PARAM = new TJIap.Param();
        PARAM.product.price = 2;
        PARAM.product.name = "2元解锁关卡";
        PARAM.product.description = "2元解锁关卡";
        System.Action ac = () =>
        {
            int unlockMax = 1;
            // The unlock happens only when HighestCurrent already exists; otherwise only the toast
            // below runs.
            if (PlayerPrefs.HasKey("HighestCurrent"))
            {  string highestCurretnStr = PlayerPrefs.GetString("HighestCurrent");
                string[] highestCurretn = highestCurretnStr.Split(',');
                unlockMax = int.Parse(highestCurretn[1]);
                PlayerPrefs.SetString("HighestCurrent", "100," + unlockMax);
                PlayerPrefs.SetInt("DDUnlock", 1);
                AdsTimeManager.NoAd = true;
                Close();
            }
            
            TJSDKBase.Instance.ShowToast("支付成功");

        };
        PARAM.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, ac);
        System.Action action = () => { TJSDKBase.Instance.ShowToast("支付失败"); };
        PARAM.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, action);
        // 游戏内购买. 
        TJIap.Purchase(PARAM);

    }
}

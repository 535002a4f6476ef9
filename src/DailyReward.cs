/*
 * The VIP daily reward panel. ShowDailyRewardPanel sets the displayed coin and hint amounts by
 * VipType (3, 7 or 30 days, with the 7-day tier raised when the week pack is owned). It shows the
 * claim button only when CoinData allows a claim. Update refreshes the countdown texts every frame
 * and calls CheckVipOver, which can remove VipType mid-session. GetAward either sends non-members
 * to the Pay scene or grants the tier's coins and hints and stamps LastGetAwardTime.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DailyReward : MonoBehaviour
{
    public GameObject panel;
    public Text coinNum;
    public Text hintNum;
    public Button get;
    public Button alreadyGet;
    public Text leftTime;
    public Text vipTime;
    public Text vip;
    public CoinEffect coinEffect;
    // Start is called before the first frame update
    void Awake()
    {


        
    }

    public void ShowDailyRewardPanel()
    {
        TJGsa.Event(new TJGsa.Param() { id = "Moon_card" });
        panel.SetActive(true);
        // Defaults to 3, so non-members see the 3-day amounts as a preview.
        switch (PlayerPrefs.GetInt("VipType", 3))
        {
            case 3:
                coinNum.text = "X 100";
                hintNum.text = "X " + 1;
                // 数数-领钻统计
                TJGsa.Bonus(new TJGsa.Param() { coin = 100, source = 4 });

                break;
            case 7:
                Debug.Log("是否是拎一个包" + GameAddSet.instance.GetIsWeekPack());
                if (GameAddSet.instance.GetIsWeekPack())
                {
                    coinNum.text = "X 300";
                    hintNum.text = "X " + 2;
                    // 数数-领钻统计
                    TJGsa.Bonus(new TJGsa.Param() { source = 2, coin = 300 });
                }
                else
                {
                    // 数数-领钻统计
                    TJGsa.Bonus(new TJGsa.Param() { source = 2, coin = 150 });
                    coinNum.text = "X 150";
                    hintNum.text = "X " + 1;
                }

                break;
            case 30:
                coinNum.text = "X 180";
                hintNum.text = "X " + 1;
                // 数数-领钻统计
                TJGsa.Bonus(new TJGsa.Param() { source = 2, coin = 180 });
                break;
            default:
                break;
        }


        if (PlayerPrefs.HasKey("VipType"))
        {
            // Without VipType the claim button stays visible; GetAward then loads the purchase
            // scene instead of granting anything.
            get.gameObject.SetActive(CoinData.Instance.CanGetVipDailyAward);
            alreadyGet.gameObject.SetActive(!CoinData.Instance.CanGetVipDailyAward);
        }
        else
        {
            get.gameObject.SetActive(true);
            alreadyGet.gameObject.SetActive(false);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (!PlayerPrefs.HasKey("VipType"))
        {
            leftTime.text = "开通会员可领取每日奖励";
        }
        else
        {
            if (!CoinData.Instance.CanGetVipDailyAward)
            {
                // Counts down to 24 hours after the last claim, the rule CanGetVipDailyAward keeps.
                System.DateTime overTimer = CoinData.Instance.LastGetAwardTime.AddDays(1);
                var overTime = (overTimer - System.DateTime.Now);
                leftTime.text = "距离下次领取奖励剩余 " + overTime.Hours + "时" + overTime.Minutes + "分" + overTime.Seconds + "秒";
            }
            else
            {
                leftTime.text = "您当前有可领取的奖励";
            }
        }



        if (PlayerPrefs.HasKey("VipType"))
        {
            // The span is OverTime minus now, shown split into days, hours, minutes and seconds.
            var overTime = (CoinData.Instance.OverTime - System.DateTime.Now);
            vipTime.text = "您的会员剩余 " + overTime.Days + "天" + overTime.Hours + "时" + overTime.Minutes + "分" + overTime.Seconds + "秒";
        }
        else
        {
            vipTime.text = "您还不是会员，请前往商城购买";
        }   

        if (PlayerPrefs.HasKey("VipType"))
        {
            // Runs every frame while the player is a member; after expiry the next frame shows the
            // non-member texts.
            CoinData.Instance.CheckVipOver();
        }
    }


    public void GetAward()
    {
        if (!PlayerPrefs.HasKey("VipType"))
        {
            // Stored as 3, which the CoinData.PayType getter returns as 2.
            CoinData.Instance.PayType = 3;
            SoundManger.Instance.PlaySound("Button");
            FadeManager.Instance.JumpScene("Pay",0.5f);
            Close();
            return;
        }

        // The amounts match the panel preview. 3 days gives 100 coins and 1 hint. 7 days gives 150
        // and 1, or 300 and 2 with the week pack. 30 days gives 180 and 1.
        switch (PlayerPrefs.GetInt("VipType"))
        {
            case 3:
                CoinData.Instance.hintNum += 1;
                CoinData.Instance.currentCoinNum += 100;
                
                coinEffect.PlayEffect();
                break;
            case 7:
                if (GameAddSet.instance.GetIsWeekPack())
                {
                    CoinData.Instance.hintNum += 2;
                    CoinData.Instance.currentCoinNum += 300;
                    coinEffect.PlayEffect();
                }

                else
                {
                    CoinData.Instance.hintNum += 1;
                    CoinData.Instance.currentCoinNum += 150;
                    coinEffect.PlayEffect();
                }

                break;
            case 30:
                CoinData.Instance.hintNum += 1;
                CoinData.Instance.currentCoinNum += 180;
                coinEffect.PlayEffect();
                break;
            default:
                break;
        }

        // Stamped whatever the tier, which closes claiming for the next 24 hours and swaps the
        // buttons.
        CoinData.Instance.LastGetAwardTime = System.DateTime.Now;
        get.gameObject.SetActive(false);
        alreadyGet.gameObject.SetActive(true);
    }

    public void Close()
    {
        panel.SetActive(false);
    }
}

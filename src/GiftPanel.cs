/*
 * Runs a coin reward panel with two ways to earn coins: a free claim that then locks for eight
 * minutes, and a rewarded video. The unlock moment is saved in PlayerPrefs under "FreeCoinTime" as
 * six dash-separated numbers (year, month, day, hour, minute, second) and read back in Awake. It
 * is also copied into the main panel's timer fields so both screens count down together. OnEnable
 * compares that moment with the clock to pick countdown or free button, and Update ticks the
 * countdown each frame. Both reward paths end in a coroutine that animates coins, counts up the
 * label and saves the new total.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TJSDKTool;
using UnityEngine;
using UnityEngine.UI;

public class GiftPanel : MonoBehaviour
{
    private GameFacade gameFcd;
    /// <summary>
    /// Looks up GameFacade.Instance on first use and caches it for later calls.
    /// </summary>
    public GameFacade GameFCD
    {
        get
        {
            if (gameFcd == null)
            {
                gameFcd = GameFacade.Instance;
            }
            return gameFcd;
        }
    }

    private Button freeBtn;                     //免费获得金币的按钮
    private Image freeTimer;                    //免费获得金币的倒计时器
    private Text freeTimerTxt;                  //免费获得金币的倒计时文本
    private Text coinTxt;                       //金币数量
    private Button videoBtn;                    //播放视频获得金币的按钮
    private Button closeBtn;                    //关闭奖励界面的按钮
    private Transform freeCoins;                //免费金币动画
    private Transform videoCoins;               //视频金币动画

    private DateTime freeCoinDateTime;
    /// <summary>
    /// Moment the free reward can be claimed again; it stays at the default DateTime when nothing
    /// was saved, which FreeCoinTimer then treats as already passed.
    /// </summary>
    private DateTime targetCoinDateTime;
    /// <summary>
    /// Seconds left in the countdown, reduced by frame time in Update.
    /// </summary>
    private float hasTime;
    private bool isTimer;

    private int tempMinute;
    private int tempSecond;

    // Use this for initialization
    void Awake()
    {
        freeBtn = transform.Find("Panel1/FreeBtn").GetComponent<Button>();
        freeTimer = transform.Find("Panel1/FreeTimer").GetComponent<Image>();
        freeTimerTxt = transform.Find("Panel1/FreeTimer/timer").GetComponent<Text>();
        coinTxt = transform.Find("CoinTxt").GetComponent<Text>();
        videoBtn = transform.Find("Panel1/VideoBtn").GetComponent<Button>();
        closeBtn = transform.Find("Panel1/CloseBtn").GetComponent<Button>();
        freeCoins = transform.Find("Panel1/FreeCoins").transform;
        videoCoins = transform.Find("Panel1/VideoCoins").transform;

        freeBtn.onClick.AddListener(FreeBtnClick);
        videoBtn.onClick.AddListener(VideoBtnClick);
        closeBtn.onClick.AddListener(CloseBtnClick);

        // Restores the lock time written by FreeBtnClick; the saved string must split into six
        // integer parts, since each part goes straight through int.Parse into the DateTime
        // constructor.
        if(PlayerPrefs.HasKey("FreeCoinTime"))
        {
            string s = PlayerPrefs.GetString("FreeCoinTime");
            string[] strarr = s.Split('-');

            targetCoinDateTime = new DateTime(int.Parse(strarr[0]), int.Parse(strarr[1]), int.Parse(strarr[2]), int.Parse(strarr[3]), int.Parse(strarr[4]), int.Parse(strarr[5]));
        }

        // With ads switched off the video button is hidden from the start.
        if(!GameFCD.adsMng.isOpenAd)
        {
            videoBtn.gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        // Recomputed on every show, so time that passed while the panel was hidden is taken into
        // account.
        FreeCoinTimer();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isTimer == true)
        {
            hasTime -= Time.deltaTime;
            // Example: hasTime 125.4 gives 2 minutes and 5 seconds, shown as "02min 05s".
            tempMinute = (int)(hasTime / 60);
            tempSecond = (int)(hasTime % 60);

            freeTimerTxt.text = string.Format("{0:d2}min {1:d2}s", tempMinute, tempSecond);
            // At zero the countdown is clamped and stopped, and the timer is swapped back for the
            // free button.
            if (hasTime <= 0)
            {
                hasTime = 0;
                isTimer = false;
                freeBtn.gameObject.SetActive(true);
                freeTimer.gameObject.SetActive(false);
            }
        }
    }

    //免费获取金币点击
    private void FreeBtnClick()
    {
        freeBtn.gameObject.SetActive(false);
        // The coroutine runs on the facade rather than on this panel, so it keeps going if the
        // panel is closed mid-animation.
        GameFCD.StartCoroutine(FreeCoinAnim(38));
        freeTimer.gameObject.SetActive(true);

        freeCoinDateTime = DateTime.Now;
        // The lock is eight minutes from now; the parts are saved without zero padding, which
        // Split and int.Parse in Awake accept.
        targetCoinDateTime = DateTime.Now.AddMinutes(8);

        Debug.Log(targetCoinDateTime);

        string year = targetCoinDateTime.Year.ToString();
        string month = targetCoinDateTime.Month.ToString();
        string day = targetCoinDateTime.Day.ToString();
        string hour = targetCoinDateTime.Hour.ToString();
        string min = targetCoinDateTime.Minute.ToString();
        string second = targetCoinDateTime.Second.ToString();

        PlayerPrefs.SetString("FreeCoinTime", year + "-" + month + "-" + day + "-" + hour + "-" + min + "-" + second);
        PlayerPrefs.Save();

        // The main panel gets the same target, remaining seconds and timer flag so its own
        // countdown stays in step.
        GameFCD.mainPanel.targetCoinDateTime = targetCoinDateTime;

        TimeSpan ts = targetCoinDateTime - DateTime.Now;
        // Right after a claim this is about 480 seconds.
        hasTime = (float)ts.TotalSeconds;
        GameFCD.mainPanel.hasTime = hasTime;
        isTimer = true;
        GameFCD.mainPanel.isTimer = true;
    }

    //视频获取金币点击
    private void VideoBtnClick()
    {
        //判断是否需要播放视频的代码逻辑//
        if (GameFCD.isTestPackage || !GameFCD.adsMng.isOpenAd)
        {
            // Test packages and builds with ads off grant the 200 coins directly, without showing
            // a video.
            GameFCD.StartCoroutine(VideoCoinAnim(200));

            return;
        }

        // The reward is granted only through the callback, once the ad reports its result.
        GameFCD.adsMng.ShowIncent(VideoBtnCallBackIncent);

        // The analytics event is logged when the ad is requested, whatever the ad's outcome.
        AdsManager.Event("home_gold", string.Empty, string.Empty);
    }

    private void VideoBtnCallBackIncent(bool result)
    {
        // Only a finished video pays out; otherwise a toast is shown and no coins change.
        if (result)
        {
            GameFCD.StartCoroutine(VideoCoinAnim(200));
        }
        else
        {
            TJSDKBase.Instance.ShowToast("暂无视频");
        }

    }

    //关闭界面点击
    private void CloseBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        gameObject.SetActive(false);
    }

    //初始化免费倒计时界面
    private void FreeCoinTimer()
    {
        // The coin label is refreshed on every show, before the timer state is decided.
        coinTxt.text = GameFCD.coinNum.ToString();

        // A target still in the future restores the countdown; otherwise hasTime is only reset to
        // zero.
        if (DateTime.Now.CompareTo(targetCoinDateTime) < 0)
        {
            freeBtn.gameObject.SetActive(false);
            freeTimer.gameObject.SetActive(true);
            isTimer = true;

            TimeSpan ts = targetCoinDateTime - DateTime.Now;
            hasTime = (float)ts.TotalSeconds;

            // These locals hide the fields of the same name and use the same format as Update, so
            // the first frame already shows the right time.
            int tempMinute = (int)(hasTime / 60);
            int tempSecond = (int)(hasTime % 60);
            freeTimerTxt.text = string.Format("{0:d2}min {1:d2}s", tempMinute, tempSecond);
        }
        else
        {
            hasTime = 0;
        }
    }

    //免费获取金币动画
    private IEnumerator FreeCoinAnim(int coinnum)
    {
        yield return new WaitForSeconds(0.5f);
        freeCoins.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        freeCoins.GetChild(1).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        freeCoins.GetChild(2).gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        GameFCD.PlayNorAudioByName("AudioClip/Coin");

        // Example: with 100 coins and a reward of 38, the label counts from 100 to 138 over one
        // second.
        int coin = GameFacade.Instance.coinNum + coinnum;
        int tempCoin = GameFacade.Instance.coinNum;
        DOTween.To(() =>
        {
            return tempCoin;
        }, x =>
        {
            tempCoin = x;
        }, coin, 1).OnUpdate(() =>
        {
            coinTxt.text = tempCoin.ToString();
        }).OnComplete(() =>
        {
            // Writes the exact total once the tween ends.
            coinTxt.text = coin.ToString();
        });

        // The total is pushed to the facade and pass panel and saved at once, not when the tween
        // finishes.
        GameFCD.UpdateCoins(coin);
        GameFCD.passPanel.UpdateCoins(coin);
        GameFCD.SaveCoinData();
    }

    //视频获取金币动画
    private IEnumerator VideoCoinAnim(int coinnum)
    {
        yield return new WaitForSeconds(0.5f);
        videoCoins.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        videoCoins.GetChild(1).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        videoCoins.GetChild(2).gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        GameFCD.PlayNorAudioByName("AudioClip/Coin");

        int coin = GameFacade.Instance.coinNum + coinnum;
        int tempCoin = GameFacade.Instance.coinNum;
        DOTween.To(() =>
        {
            return tempCoin;
        }, x =>
        {
            tempCoin = x;
        }, coin, 1).OnUpdate(() =>
        {
            coinTxt.text = tempCoin.ToString();
        }).OnComplete(() =>
        {
            coinTxt.text = coin.ToString();
        });

        GameFCD.UpdateCoins(coin);
        GameFCD.passPanel.UpdateCoins(coin);
        GameFCD.SaveCoinData();
    }
}

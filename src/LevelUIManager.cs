/*
 * Runs the in-game HUD for a level. Update counts down the hint cooldown and shows remaining ink
 * as a slider and a percentage. It also turns the ink ratio into a one-to-three star rating
 * written to LevelData.Instance.currentStarNum. Start sets the level title, may show a banner ad
 * and a skin guide, and wiggles a pack button when coins are under 100. The other public methods
 * are button handlers that report analytics events, adjust LevelData or counters, and jump to
 * another scene through FadeManager.
 */
using Five;
using System.Collections;
using System.Collections.Generic;
using Water;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using DG.Tweening;

public class LevelUIManager : SceneSingleton<LevelUIManager>
{
    public Slider ink;

    public Transform[] inkStars;

    public Text inkText;

    public Text levelText;

    /// <summary>
    /// Length of the hint cooldown in seconds; ShowHintCD starts it and Update divides by it to
    /// fill the mask.
    /// </summary>
    static float hintCDTime=5f;

    /// <summary>
    /// Static, so a running cooldown keeps its value when the Game scene reloads.
    /// </summary>
    private static float hintCDRestTime;

    public GameObject countObj;

    public Text countText;

    public GameObject effect;

    public Image hintCDMask;

    public CoinEffect coinEffect;

    public GameObject packBtn;

    public GameObject nextLevel;

    public GameObject preLevel;

    public GameObject skinGuide;

    public GameObject packWindow;

    private bool isBackHome;

    private void Start()
    {
        levelText.text = "关 卡  " + LevelData.Instance.currentShowLevel;

        if(LevelData.Instance.CheckBannerCDTime()&&!AdsTimeManager.NoAd&&!GameAddSet.instance.GetIsWeekPack())
        {
            TJAds.ShowBanner(new TJAds.Param { place = TJAds.Place.Banner });
        }

        // The skin guide appears only on level 2, and only while the SkinGuide key is absent from
        // PlayerPrefs.
        if(LevelData.Instance.currentShowLevel==2&&!PlayerPrefs.HasKey("SkinGuide"))
        {
            skinGuide.GetComponent<SkinGuide>().Show();
        }

        if (CoinData.Instance.currentCoinNum <100)
        {
            packBtn.SetActive(true);
            // Each cycle swings the button through plus and minus 10 degrees for 0.5 seconds, then
            // pauses for 1 second; SetLoops(-1) repeats it without end.
            Sequence seq = DOTween.Sequence();

            seq.Append(packBtn.transform.DORotate(new Vector3(0, 0, 10), 0.05f, RotateMode.Fast).SetEase(Ease.InOutSine));
            seq.Append(packBtn.transform.DORotate(new Vector3(0, 0, -10), 0.1f, RotateMode.Fast).SetEase(Ease.InOutSine));
            seq.Append(packBtn.transform.DORotate(new Vector3(0, 0, 10), 0.1f, RotateMode.Fast).SetEase(Ease.InOutSine));
            seq.Append(packBtn.transform.DORotate(new Vector3(0, 0, -10), 0.1f, RotateMode.Fast).SetEase(Ease.InOutSine));
            seq.Append(packBtn.transform.DORotate(new Vector3(0, 0, 10), 0.1f, RotateMode.Fast).SetEase(Ease.InOutSine));
            seq.Append(packBtn.transform.DORotate(new Vector3(0, 0, 0), 0.05f, RotateMode.Fast).SetEase(Ease.InOutSine));
            seq.AppendInterval(1);
            seq.SetLoops(-1);

        }

        Debug.Log(" it is huawei , return comment");
        // The rate-prompt check is skipped when TJCfg.adOpen is false and no week pack is owned.
        if(!TJCfg.adOpen&&!GameAddSet.instance.GetIsWeekPack())
        {
            return;
        }

        RateManager.Instance.CheckShowRate();
    }

    public void ClosePackBtn()
    {
        packBtn.SetActive(false);
    }

    public void ShowHintCD()
    {
        hintCDRestTime = hintCDTime;
    }

    public void Pay()
    {
        SoundManger.Instance.PlaySound("Button");
        FadeManager.Instance.JumpScene("Pay", 0.5f);
    }

    public void PreLevel()
    {
        LevelData.Instance.currentLevel -= 1;
        FadeManager.Instance.JumpScene("Game", 0.5f);
    }

    public void NextLevel()
    {
        LevelData.Instance.currentLevel += 1;
        FadeManager.Instance.JumpScene("Game", 0.5f);
    }

    public void Home()
    {
        // Time.timeScale is global and persists across scene loads, so it is set back to 1 before
        // leaving.
        Time.timeScale = 1;
        TJGsa.LevelFail(new TJGsa.Param { id = "level" + LevelData.Instance.currentShowLevel });
        TJGsa.Event(new TJGsa.Param
        {
            id = "home",
            dic = { ["levelNum"] = LevelData.Instance.currentShowLevel.ToString() }
        });

        SoundManger.Instance.PlaySound("Button");
        FadeManager.Instance.JumpScene("Start", 0.5f);
    }

    public void Restart()
    {
        Time.timeScale = 1;
        // Both WaterFactory counters go up by one per restart.
        WaterFactory.checkTime += 1;
        WaterFactory.failCount += 1;

        TJGsa.LevelFail(new TJGsa.Param { id = "level" + LevelData.Instance.currentShowLevel });
        TJGsa.Event(new TJGsa.Param
        {
            id = "restart",
            dic = { ["levelNum"] = LevelData.Instance.currentShowLevel.ToString() }
        });

        SoundManger.Instance.PlaySound("Button");
        FadeManager.Instance.JumpScene("Game",0.5f);

        RateManager.Instance.AddRestartCount();
    }

    public IEnumerator ShowCount()
    {
        countObj.SetActive(true);
        // Shows 3, 2, 1 and 0 for one second each, and leaves countObj active afterwards.
        for (int i = 3; i >= 0; i--)
        {
            countText.text = i.ToString();
            yield return new WaitForSeconds(1);
        }

    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !isBackHome)
        {
            isBackHome = true;
            Home();
        }

        if (hintCDRestTime > 0)
        {
            // Counts down by frame time, so the mask fill falls from 1 to 0 over hintCDTime; 2.5
            // seconds left gives 0.5.
            hintCDRestTime -= Time.deltaTime;
            hintCDMask.gameObject.SetActive(true);
            hintCDMask.fillAmount = hintCDRestTime / hintCDTime;
        }
        else
        {
            // Clamped to zero so a frame that overshoots the end leaves no negative remainder.
            hintCDRestTime = 0;
            hintCDMask.gameObject.SetActive(false);
        }

        float inkMax = LevelData.Instance.GetInk();

        // Ink left is clamped at zero, so overuse shows 0% rather than a negative value.
        float inkLeft = Mathf.Max(0, inkMax - DrawController.Instance.InkUsed);

        ink.maxValue = inkMax;

        ink.value = inkLeft;

        inkText.text = Mathf.RoundToInt(inkLeft / inkMax * 100) + "%";

        // The rating is recomputed and stored each frame, so LevelData tracks the rating for the
        // current ink.
        int star = GetStarReceived();
        LevelData.Instance.currentStarNum = star;
        for (int i = 0; i < inkStars.Length; i++)
        {
            // Star icons are shown up to the rating; with 2, icons 0 and 1 are active.
            inkStars[i].gameObject.SetActive(i < star);
        }
    }

    public int GetStarReceived()
    {
        float inkMax = LevelData.Instance.GetInk();

        float inkLeft = Mathf.Max(0, inkMax - DrawController.Instance.InkUsed);

        // Ratios above 0.66 give 3 stars, above 0.33 give 2, and anything else gives 1, so at
        // least one star is returned; with inkMax 100 and 50 used, 0.5 gives 2.
        if (inkLeft / inkMax > 0.66f)
        {
            return 3;
        }
        if (inkLeft / inkMax > 0.33f)
        {
            return 2;
        }
        return 1;
    }

    public void Coin()
    {
        // PayType is set before the Pay scene loads.
        CoinData.Instance.PayType = 2;
        SoundManger.Instance.PlaySound("Button");
        FadeManager.Instance.JumpScene("Pay", 0.5f);
    }

    public void CreateEffect(Transform parent)
    {
        SoundManger.Instance.PlaySound("Smile");
       GameObject go= Instantiate(effect, parent);
        // Places the effect at the centre of the given parent.
        go.transform.localPosition = Vector3.zero;
    }

    public void OnPackBtnClick()
    {
        packWindow.GetComponent<PackWindow>().ShowPackWindow();
    }
}

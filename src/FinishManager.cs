/*
 * Runs the level-complete screen. Start fills in the level label, greys out Next on the last
 * level, may show the unlock tip and picks the ad or coin lucky-roll panel, then starts ShowStar.
 * That coroutine plays the earned stars one by one, then the complete banner, an optional shaking
 * lucky button and the Next and other buttons. It ends by counting finishes for interstitial ads
 * and the rating prompt. The buttons route to the Start, Game, Shop or Level scenes, mostly
 * through the FadeManager fade.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FinishManager : MonoBehaviour
{
    public Text levelText;
    public Transform[] stars;
    public Transform[] starEffects1;
    public Transform[] starEffects2;
    public Transform completeSprite;
    public CanvasGroup completeSpriteCanvasGroup;
    public Transform nextButton;
    public Transform buttons;
    public GameObject luckyButton;
    public GameObject ddUnlockTip;
    public GameObject adLuck;
    public GameObject coinLuck;

    public static int countToShowLuckRoll;

    /// <summary>
    /// Persisted in PlayerPrefs; ShowStar only reads it and shows the lucky button once it reaches
    /// 3.
    /// </summary>
    public static int countToShowLuckRoll_huawei
    {
        get { return PlayerPrefs.GetInt("countToShowLuckRoll_huawei", 0); }
        set
        {
            PlayerPrefs.SetInt("countToShowLuckRoll_huawei", value);
        }
    }

    void Start()
    {
        levelText.text = "关 卡  " + LevelData.Instance.currentShowLevel;
        StartCoroutine(ShowStar());
        if(LevelData.Instance.currentShowLevel >= LevelData.LevelCount)
        {
            nextButton.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
            nextButton.GetComponent<Button>().enabled = false;
        }
        // Shown only on level 20 while neither "FirstUnlockTip" nor "DDUnlock" exists in
        // PlayerPrefs.
        if(!PlayerPrefs.HasKey("FirstUnlockTip") && LevelData.Instance.currentShowLevel == 20 && !PlayerPrefs.HasKey("DDUnlock"))
        {
            ddUnlockTip.GetComponent<DDUnlockTip>().ShowUnlockTip();
        }

        if (TJCfg.adOpen)
        {
            adLuck.SetActive(true);
            coinLuck.SetActive(false);
        }
        else
        {
            adLuck.SetActive(false);
            coinLuck.SetActive(true);
        }
    }

    IEnumerator ShowStar()
    {
        yield return new WaitForSeconds(0.5f);
        // currentStarNum must not exceed the length of stars, starEffects1 or starEffects2, or the
        // indexing throws.
        for(int i = 0; i < LevelData.Instance.currentStarNum; i++)
        {
            yield return new WaitForSeconds(0.3f);
            stars[i].gameObject.SetActive(true);
            stars[i].localScale = Vector3.one * 1.5f;
            // The loop variable is copied so that each completion callback targets its own star.
            int index = i;
            // Each star pops from 1.5 to 2 in 0.2 s; its effects and sound then fire as it shrinks
            // to 1 over 0.3 s. Stars start 0.3 s apart.
            stars[i].DOScale(Vector3.one * 2, 0.2f).SetEase(Ease.InQuad).OnComplete(() =>
            {
                starEffects1[index].gameObject.SetActive(true);
                starEffects2[index].gameObject.SetActive(true);
                SoundManger.Instance.PlaySound("Star");
                stars[index].DOScale(Vector3.one, 0.3f).SetEase(Ease.InQuad).OnComplete(() =>
                {
                });
            });
        }

        yield return new WaitForSeconds(0.5f);
        completeSprite.gameObject.SetActive(true);
        completeSprite.localScale = Vector3.one * 3;
        completeSpriteCanvasGroup.alpha = 0;
        completeSprite.DOScale(1, 0.4f).SetEase(Ease.OutBack);
        DOTween.To(() => completeSpriteCanvasGroup.alpha, x => completeSpriteCanvasGroup.alpha = x, 1, 0.4f).SetEase(Ease.OutBack);

        yield return new WaitForSeconds(0.4f);
        SoundManger.Instance.PlaySound("CompletePage");


        if (countToShowLuckRoll_huawei >= 3)
        {
            yield return new WaitForSeconds(0.3f);
            // On the huawei channel, an active week pack hides the button; elsewhere the button
            // follows TJCfg.adOpen only.
            if (TJApp.channel == "huawei")
            {
                if (GameAddSet.instance.GetIsWeekPack())
                {
                    luckyButton.SetActive(false);
                }
                else
                {
                    luckyButton.SetActive(TJCfg.adOpen);
                }
            }
            else
            {
                luckyButton.SetActive(TJCfg.adOpen);
            }
            luckyButton.transform.localScale = Vector3.one * 0.5f;
            luckyButton.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                Sequence s = DOTween.Sequence();
                s.Append(luckyButton.transform.DORotate(new Vector3(0, 0, 8), 0.05f).SetEase(Ease.Linear));
                s.Append(luckyButton.transform.DORotate(new Vector3(0, 0, -8), 0.1f).SetEase(Ease.Linear));
                s.Append(luckyButton.transform.DORotate(new Vector3(0, 0, 8), 0.1f).SetEase(Ease.Linear));
                s.Append(luckyButton.transform.DORotate(new Vector3(0, 0, -8), 0.1f).SetEase(Ease.Linear));
                s.Append(luckyButton.transform.DORotate(new Vector3(0, 0, 8), 0.1f).SetEase(Ease.Linear));
                s.Append(luckyButton.transform.DORotate(new Vector3(0, 0, 0), 0.05f).SetEase(Ease.Linear));
                s.AppendInterval(1.2f);
                // -1 loops forever: a 0.5 s wobble, then a 1.2 s pause, repeated while the button
                // exists.
                s.SetLoops(-1);
            });
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.4f);
        nextButton.gameObject.SetActive(true);
        nextButton.localScale = Vector3.zero;
        nextButton.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBounce);

        yield return new WaitForSeconds(0.3f);
        buttons.gameObject.SetActive(true);
        buttons.localScale = new Vector3(1, 0, 1);
        buttons.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBounce);
        
        WaterFactory.checkTime++;
        // The extra increment after an ad moves the count off the multiple of 8. A count of 7
        // becomes 8, an ad shows and the count becomes 9, so the next ad comes at 16.
        if (WaterFactory.checkTime % 8 == 0)
        {
            if (!GameAddSet.instance.GetIsWeekPack())
            {
                TJAds.Param param = new TJAds.Param();
                TJAds.ShowNormal(param);
            }
            
            WaterFactory.checkTime++;
        }
        RateManager.Instance.AddLevelCount();
        
        Debug.Log(" it is huawei , return comment");
        // Without ads the rating check is skipped, though the level count was still added above.
        if (!TJCfg.adOpen)
            yield break;
        RateManager.Instance.CheckShowRate();
    }

    public void LevelSelect()
    {
        SoundManger.Instance.PlaySound("Button");
        // Loads directly with no fade, unlike the other navigation buttons.
        SceneManager.LoadScene("Level");
    }

    private bool isBackHome;

    /// <summary>
    /// isBackHome makes Escape trigger Home only once per screen, even if the key is pressed again
    /// during the fade.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !isBackHome)
        {
            isBackHome = true;
            Home();
        }
    }

    public void Home()
    {
        SoundManger.Instance.PlaySound("Button");
        FadeManager.Instance.JumpScene("Start", 0.5f);
        TJSDKBase.Instance.AnalyzeEvent("end_home");
    }

    public void Restart()
    {
        SoundManger.Instance.PlaySound("Button");
        FadeManager.Instance.JumpScene("Game", 0.5f);
        TJSDKBase.Instance.AnalyzeEvent("end_restart");
    }

    public void Shop()
    {
        SoundManger.Instance.PlaySound("Button");
        FadeManager.Instance.JumpScene("Shop", 0.5f);
        TJSDKBase.Instance.AnalyzeEvent("end_shop");
    }

    public void NextLevel()
    {
        // currentLevel advances only below the last level; at the last level, Next reloads Game at
        // the same level.
        if(LevelData.Instance.currentShowLevel < LevelData.LevelCount)
        {
            LevelData.Instance.currentLevel++;
        }
        SoundManger.Instance.PlaySound("Button");
        FadeManager.Instance.JumpScene("Game", 0.5f);
        TJSDKBase.Instance.AnalyzeEvent("end_next");
    }
}

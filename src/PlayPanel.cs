/*
 * Runs the in-level interface: an ink meter or a draw counter, coins, the level label, the hint
 * button, the pause menu, the comment prompt, and the skip and challenge buttons. Awake caches
 * child widgets, wires every button and calls Init. The panel stack then drives OnEnter, OnPause,
 * OnResume and OnExit. Init resets the per-level display and is called again on entry, on replay
 * and on the next level. The fields gameTimes, isHasHint and gameTimer are shared by replay, hints
 * and the idle guide. Many delays are DOTween tweens on a throwaway int, where only OnComplete
 * matters, or coroutines using WaitForSeconds.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayPanel : BasePanel
{

    private UIManager uiManager;
    private GameFacade gameFcd;
    private LevelManager levelMng;

    private Button pauseBtn;
    private Button shopBtn;
    private Button hintBtn;
    private Button rePlayBtn;
    private Button skipBtn;
    private Button challengeBtn;

    private Image challengeImg;

    private Transform hintHand;

    /// <summary>
    /// Seconds since the last Init. Update counts it up to gameTargetTime (10 s) to decide when to
    /// show the idle hint guide.
    /// </summary>
    [HideInInspector]
    public float gameTimer = 0;
    /// <summary>
    /// Starts at 1 and goes up on each replay. Init shows the guide and sets it back to 1 once it
    /// reaches gameTargetTimes.
    /// </summary>
    [HideInInspector]
    public int gameTimes = 1;
    [HideInInspector]
    public int gameTargetTimes = 2;
    /// <summary>
    /// Idle seconds before Update shows the guide, checked only while gameTimes is below
    /// gameTargetTimes.
    /// </summary>
    private float gameTargetTime = 10f;

    private Animation hintBtnAnim;

    private GameObject tipWindow;
    private Image inkImg;
    private Text inkTxt;
    private Text coinTxt;
    private Text levelTxt;

    private Transform drawTimes;


    private Transform drawLimitPanel;
    private Button drawLimitPlayBtn;
    private Button drawLimitCloseBtn;
    private Transform drawLimitTip;

    private Transform pausePanel;
    private Button levelsBtn;
    private Button pauseReplayBtn;
    private Button resumeBtn;
    private Button homeBtn;
    private Button audioBtn;
    private Button musicBtn;
    private Button closeBtn;

    private Transform commentPanel;
    private Button commentCloseBtn;
    private Button commentBtn;

    /// <summary>
    /// Set once the first hint line of the current level has been shown. ReplayBtnClick uses it to
    /// show that line again after reloading, and NextBtnClick clears it.
    /// </summary>
    private bool isHasHint = false;
    /// <summary>
    /// Holds only the 5-second delay tween in UIGuide that comes before the hand appears, so
    /// NextBtnClick can cancel it.
    /// </summary>
    private Tweener hintHandTweener;

    /// <summary>
    /// The ink pool is 100 units. hasInkLenght is what remains, and inkNum is that amount as a
    /// whole percent for GetInk.
    /// </summary>
    private float inkTotalLength = 100f;
    private float hasInkLenght = 100f;
    private int inkNum = 100;
    private const int hintCostCoinNum = 100;

    /// <summary>
    /// These three properties fetch their singleton on first use and cache it in the backing field.
    /// </summary>
    public UIManager UIMng
    {
        get
        {
            if (uiManager == null)
            {
                uiManager = UIManager.Instance;
            }
            return uiManager;
        }
    }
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
    public LevelManager LevelMng
    {
        get
        {
            if (levelMng == null)
            {
                levelMng = GameFacade.Instance.LevelMng;
            }
            return levelMng;
        }
    }
    // Use this for initialization
    void Awake()
    {
        // Transform.Find works on paths relative to this panel. If a child is renamed, Find
        // returns null and the .gameObject or GetComponent call that follows throws.
        tipWindow = transform.Find("TipWindow").gameObject;
        pausePanel = transform.Find("PausePanel").transform;
        commentPanel = transform.Find("CommentPanel").transform;
        drawLimitPanel = transform.Find("DrawTipsPanel").transform;
        drawLimitTip = transform.Find("DrawLimitTips").transform;

        pauseBtn = transform.Find("Top/PauseBtn").GetComponent<Button>();
        shopBtn = transform.Find("Top/SkinBtn").GetComponent<Button>();
        hintBtn = transform.Find("Top/HintBtn").GetComponent<Button>();
        rePlayBtn = transform.Find("Top/ReplayBtn").GetComponent<Button>();
        skipBtn = transform.Find("SkipBtn").GetComponent<Button>();
        challengeBtn = transform.Find("ChallengeBtn").GetComponent<Button>();
        challengeImg = transform.Find("ChallengeBtn/Image").GetComponent<Image>();
        inkImg = transform.Find("Top/InkImg").GetComponent<Image>();
        inkTxt = transform.Find("Top/InkImg/InkTxt").GetComponent<Text>();
        coinTxt = transform.Find("Top/Coin/Text").GetComponent<Text>();
        levelTxt = transform.Find("LevelNumTxt").GetComponent<Text>();
        hintHand = transform.Find("Top/HintHand").transform;

        drawTimes = transform.Find("Top/DrawTimes").transform;

        levelsBtn = transform.Find("PausePanel/Panel/LevelsBtn").GetComponent<Button>();
        pauseReplayBtn = transform.Find("PausePanel/Panel/ReplayBtn").GetComponent<Button>();
        resumeBtn = transform.Find("PausePanel/Panel/ContinueBtn").GetComponent<Button>();
        homeBtn = transform.Find("PausePanel/Panel/HomeBtn").GetComponent<Button>();
        audioBtn = transform.Find("PausePanel/Panel/AudioBtn").GetComponent<Button>();
        musicBtn = transform.Find("PausePanel/Panel/MusicBtn").GetComponent<Button>();
        closeBtn = transform.Find("PausePanel/Panel/CloseBtn").GetComponent<Button>();

        commentCloseBtn = transform.Find("CommentPanel/Panel/CloseBtn").GetComponent<Button>();
        commentBtn = transform.Find("CommentPanel/Panel/CommentBtn").GetComponent<Button>();

        drawLimitPlayBtn = drawLimitPanel.Find("Panel/PlayBtn").GetComponent<Button>();
        drawLimitCloseBtn = drawLimitPanel.Find("Panel/CloseBtn").GetComponent<Button>();

        hintBtnAnim = hintBtn.GetComponent<Animation>();

        // Listeners are added only here in Awake, so each button holds one handler for the panel's
        // whole lifetime.
        skipBtn.onClick.AddListener(SkipBtnClick);
        pauseBtn.onClick.AddListener(PauseBtnClick);
        shopBtn.onClick.AddListener(ShopBtnClick);
        hintBtn.onClick.AddListener(HintBtnClick);
        rePlayBtn.onClick.AddListener(ReplayBtnClick);

        levelsBtn.onClick.AddListener(LevelsBtnClick);
        pauseReplayBtn.onClick.AddListener(PauseReplayBtnClick);
        resumeBtn.onClick.AddListener(ResumeBtnClick);
        homeBtn.onClick.AddListener(HomeBtnClick);
        audioBtn.onClick.AddListener(AudioBtnClick);
        musicBtn.onClick.AddListener(MusicBtnClick);
        closeBtn.onClick.AddListener(CloseBtnClick);

        commentCloseBtn.onClick.AddListener(CommentCloseBtnClick);
        commentBtn.onClick.AddListener(CommentBtnClick);

        drawLimitPlayBtn.onClick.AddListener(DrawLimitPlayClick);
        drawLimitCloseBtn.onClick.AddListener(DrawLimitCloseClick);
        Init();
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The outer check stops counting once the timer passes the target, so the guide fires on
        // only one frame per Init. For example, 9.99 + 0.02 = 10.01 > 10 calls UIGuide, and the
        // next frame the outer condition is false.
        if (gameTimer <= gameTargetTime)
        {
            gameTimer += Time.deltaTime;
            if (gameTimer > gameTargetTime && gameTimes < gameTargetTimes)
            {
                Debug.Log("时间");
                UIGuide();
            }
        }
    }

    #region 窗口
    public override void OnEnter()
    {
        // Init runs before the panel is activated, so the labels and meter are already reset on
        // the first visible frame.
        base.OnEnter();
        Init();
        gameObject.SetActive(true);
        StartCoroutine(CheckChallengeUpdate());
        Debug.Log("OnEnter");

        // The hint icon has a priority order. Free hints left hide both badges. Otherwise the ad
        // switch picks the video badge if ads are on, or the coin badge if they are off.
        if (GameFCD.hintNum > 0)
        {
            hintBtn.transform.Find("Img/videoImg").gameObject.SetActive(false);
            hintBtn.transform.Find("Img/coinImg").gameObject.SetActive(false);
        }
        else if (TJCfg.adOpen)
        {
            hintBtn.transform.Find("Img/videoImg").gameObject.SetActive(true);
            hintBtn.transform.Find("Img/coinImg").gameObject.SetActive(false);
        }
        else
        {
            hintBtn.transform.Find("Img/videoImg").gameObject.SetActive(false);
            hintBtn.transform.Find("Img/coinImg").gameObject.SetActive(true);
        }
        

    }
    public override void OnPause()
    {
        base.OnPause();
        Debug.Log("游戏暂停");
        // The hint animation is reset here so the button is not left frozen mid-pose while the
        // panel is hidden.
        if (hintBtnAnim.isPlaying == true)
        {
            StopHintBtnAnim();
        }
        gameObject.SetActive(false);

    }

    public override void OnResume()
    {
        base.OnResume();
        Debug.Log("游戏继续");
        gameObject.SetActive(true);
    }
    public override void OnExit()
    {
        base.OnExit();
        // Closes the pause overlay and cancels the hint hand and animation, so none of them carry
        // over into the next time the panel is entered.
        CloseBtnClick();
        hintHand.gameObject.SetActive(false);
        if (hintBtnAnim.isPlaying == true)
        {
            Debug.Log("888888888888888888" + hintHand.gameObject.activeInHierarchy);
            StopHintBtnAnim();
        }
        isHasHint = false;
        // These are the rest positions that EnableSkipBtn and CheckChallengeUpdate slide the
        // buttons out from.
        skipBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(260, 221);
        challengeBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(-140, 340);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Rewinds the current clip to time 0 and samples it, so the button takes its first-frame pose
    /// before Stop. Stopping alone would leave it wherever the animation was.
    /// </summary>
    void StopHintBtnAnim()
    {
        string stateName = hintBtnAnim.clip.name;
        hintBtnAnim[stateName].time = 0;
        hintBtnAnim.Sample();
        hintBtnAnim.Stop();
    }
    void CommentCloseBtnClick()
    {
        commentPanel.gameObject.SetActive(false);
    }
    public void EnableCommentPanel()
    {
        commentPanel.gameObject.SetActive(true);
    }
    void CommentBtnClick()
    {
        GameFCD.adsMng.CommentToChannel();
        CommentCloseBtnClick();
    }
    void PauseBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        // The inner panel starts at scale zero and bounces up to 1 over 0.5 s while the overlay
        // becomes visible.
        Transform panel = pausePanel.Find("Panel").transform;
        panel.localScale = Vector3.zero;
        pausePanel.gameObject.SetActive(true);
        panel.DOScale(1, 0.5f).SetEase(Ease.OutBounce);
        //暂停统计
        AdsManager.Event("game_suspend", string.Empty, string.Empty);
    }
    void ShopBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        // The level object is only hidden, not destroyed, so the level can still be shown again
        // after the shop panel is pushed.
        if (LevelMng.currentLevelObj!=null)
        {
            LevelMng.currentLevelObj.SetActive(false);
        }     
        UIMng.PushPanel(UIPanelType.ShopPanel);

        AdsManager.Event("game_skin", string.Empty, string.Empty);
    }
    void HintBtnClick()
    {
        // This returns before any hint, coin or ad is spent when the level has already shown its
        // hint or has no hint lines.
        if (LevelMng.currentLevelObj.GetComponent<Level>().isDisplayHint || LevelMng.currentLevelHintLines.Length == 0)
        {
            return;
        }
        // Payment is tried in order: a free hint (saved under the "HINT" key), then 100 coins,
        // then, with ads off, a tip window and a coin-counter shake, and otherwise a rewarded
        // video. Each paid path ends in DisPlayFirstHintLine.
        if (GameFCD.hintNum > 0)
        {
            GameFCD.hintNum -= 1;
            PlayerPrefs.SetInt("HINT", GameFCD.hintNum);
            PlayerPrefs.Save();

            // The badge is recomputed after spending, so using the last free hint switches to the
            // video or coin badge right away.
            if (GameFCD.hintNum > 0)
            {
                hintBtn.transform.Find("Img/videoImg").gameObject.SetActive(false);
                hintBtn.transform.Find("Img/coinImg").gameObject.SetActive(false);
            }
            else if(TJCfg.adOpen)
            {
                hintBtn.transform.Find("Img/coinImg").gameObject.SetActive(false);
                hintBtn.transform.Find("Img/videoImg").gameObject.SetActive(true);
            }
            else
            {
                hintBtn.transform.Find("Img/coinImg").gameObject.SetActive(true);
                hintBtn.transform.Find("Img/videoImg").gameObject.SetActive(false);
            }

            DisPlayFirstHintLine();
        }
        else if (GameFCD.coinNum >= hintCostCoinNum)
        {
            GameFCD.coinNum -= hintCostCoinNum;
            //导游道具
            TJGsa.Buy(new TJGsa.Param { id = "DDTS", price = 50, amount = 1 });
            GameFCD.SaveCoinData();
            UpdateCoins(GameFCD.coinNum);
            DisPlayFirstHintLine();
        }
        else if (TJCfg.adOpen == false)
        {
            tipWindow.GetComponent<TipWindow>().ShowWindow();
            // Killing any earlier shake and resetting the scale to one keeps repeated taps from
            // stacking distortions on the coin counter.
            coinTxt.transform.parent.DOKill(false);
            coinTxt.transform.parent.localScale = Vector3.one;
            coinTxt.transform.parent.DOShakeScale(1f, 0.5f, 10, 90f, true);
        }
        else
        {
            GameFCD.adsMng.ShowIncent(HintBtnCallBackIncent);
        }

        Debug.Log("显示提示");

        AdsManager.Event("game_tips", string.Empty, string.Empty);
    }
    /// <summary>
    /// Called by the rewarded-video flow. A true result grants the hint, and false shows a toast
    /// instead.
    /// </summary>
    void HintBtnCallBackIncent(bool result)
    {
        if (result)
        {
            DisPlayFirstHintLine();
        }
        else
        {
            TJSDKBase.Instance.ShowToast("暂无视频");
        }
    }
    void ReplayBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        GameFacade.Instance.isOpenRewardImg = false;
        // gameTimes goes up before Init. Starting from 1, a replay makes it 2, so Init shows the
        // guide and sets it back to 1.
        gameTimes++;
        Debug.Log(1 + "次数" + gameTimes);
        Init();
        GameFCD.ScreenDarken();
        int numVar = 0;
        // A 0.5 s delay lets the screen darken before the level is swapped.
        DOTween.To(() => numVar, x => numVar = x, 1, 0.5f).OnComplete(
            () =>
            {
                if (hintBtnAnim.isPlaying == true)
                {
                    string stateName = hintBtnAnim.clip.name;
                    hintBtnAnim[stateName].time = 0;
                }
                // Reloads through LoadLevel with one less than CurrentLevel. For example, level 5
                // passes 4.
                LevelMng.LoadLevel(LevelMng.CurrentLevel - 1);
                // A hint already bought for this level is shown again on the reloaded level at no
                // cost, and the skip button slides in after 1 s.
                if (isHasHint)
                {
                    DisPlayFirstHintLine();
                    StartCoroutine(EnableSkipBtn());
                }
                

            });
        //重玩统计
        AdsManager.LevelStart("level" + LevelMng.CurrentLevel);
        AdsManager.Event("game_try", string.Empty, string.Empty);
        GameFCD.adsMng.ShowInsert();
    }
    void LevelsBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        GameFCD.levelsPanel.isChapterLoad = false;
        // The chapter-load flag is cleared before switching, and the level object is destroyed
        // instead of hidden because play is being left.
        GameFCD.ScreenDarken(UIPanelType.LevelsPanel, false);
        if (LevelMng.currentLevelObj!=null)
        {
            Destroy(LevelMng.currentLevelObj);
        }
        //章节统计
        AdsManager.Event("suspend_chapter", string.Empty, string.Empty);
    }
    void PauseReplayBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        // The pause overlay is closed first so it is not left over the replayed level.
        CloseBtnClick();
        ReplayBtnClick();
        //暂停重玩
        AdsManager.Event("suspend_try", string.Empty, string.Empty);
    }
    void ResumeBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        CloseBtnClick();
    }
    void HomeBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        pausePanel.gameObject.SetActive(false);
        SceneManager.LoadScene("Start");
    }
    void AudioBtnClick()
    {
        // Toggles the stored sound flag and applies it, updates this panel's icons, then refreshes
        // the main panel and, if it exists, the challenge play panel.
        GameFCD.isNormalOff = !GameFCD.isNormalOff;
        GameFCD.NormalAudioCtrl(GameFCD.isNormalOff);
        audioBtn.transform.Find("On").gameObject.SetActive(!GameFCD.isNormalOff);
        audioBtn.transform.Find("Off").gameObject.SetActive(GameFCD.isNormalOff);
        GameFCD.mainPanel.UpdateAudioActive();
        if (GameFCD.chlgPlayPanel!=null)
        {
            GameFCD.chlgPlayPanel.UpdateAudioActive();
        }
    }
    void MusicBtnClick()
    {
        GameFCD.isMusicOff = !GameFCD.isMusicOff;
        GameFCD.MusicAudioCtrl(GameFCD.isMusicOff);
        musicBtn.transform.Find("On").gameObject.SetActive(!GameFCD.isMusicOff);
        musicBtn.transform.Find("Off").gameObject.SetActive(GameFCD.isMusicOff);
        GameFCD.mainPanel.UpdateAudioActive();
        if (GameFCD.chlgPlayPanel != null)
        {
            GameFCD.chlgPlayPanel.UpdateAudioActive();
        }
    }
    //更新面板按钮状态
    public void UpdateAudioActive()
    {
        audioBtn.transform.Find("On").gameObject.SetActive(!GameFCD.isNormalOff);
        audioBtn.transform.Find("Off").gameObject.SetActive(GameFCD.isNormalOff);
        musicBtn.transform.Find("On").gameObject.SetActive(!GameFCD.isMusicOff);
        musicBtn.transform.Find("Off").gameObject.SetActive(GameFCD.isMusicOff);
    }
    void CloseBtnClick()
    {
        pausePanel.gameObject.SetActive(false);
    }
    #endregion
    #region 墨水
    public void UpdateInk(float usedInk)
    {
        // Remaining ink is clamped at zero. For example, 100 − 30.5 = 69.5 gives a 0.695 fill and
        // FloorToInt(69.5) = 69, shown as "69%".
        hasInkLenght -= usedInk;
        if (hasInkLenght < 0)
        {
            hasInkLenght = 0;
        }
        float percent = hasInkLenght / inkTotalLength;
        inkImg.fillAmount = percent;
        inkNum = Mathf.FloorToInt(percent * 100);
        inkTxt.text = inkNum.ToString() + "%";
    }
    public int GetInk()
    {
        return inkNum;
    }
    #endregion

    /// <summary>
    /// Resets coins, the level label and the ink to 100%, restarts the idle timer, picks the hint
    /// badge, and hides the hint hand.
    /// </summary>
    void Init()
    {
        UpdateCoins(GameFCD.coinNum);
        levelTxt.text = "关卡\n" + LevelMng.CurrentLevel;
        inkImg.fillAmount = 1;
        inkTxt.text = "100%";
        hasInkLenght = 100;
        inkNum = 100;
        gameTimer = 0;
        if (GameFCD.hintNum > 0)
        {
            hintBtn.transform.Find("Img/videoImg").gameObject.SetActive(false);
            hintBtn.transform.Find("Img/coinImg").gameObject.SetActive(false);
        }
        else if (TJCfg.adOpen == true)
        {
            hintBtn.transform.Find("Img/coinImg").gameObject.SetActive(false);
            hintBtn.transform.Find("Img/videoImg").gameObject.SetActive(true);
        }
        else
        {
            hintBtn.transform.Find("Img/coinImg").gameObject.SetActive(true);
            hintBtn.transform.Find("Img/videoImg").gameObject.SetActive(false);
        }

        Debug.Log(2 + "次数" + gameTimes);
        hintHand.gameObject.SetActive(false);
        // This reaches the threshold only after ReplayBtnClick has raised gameTimes. Other callers
        // see it at 1.
        if (gameTimes >= gameTargetTimes)
        {
            gameTimes = 1;
            Debug.Log("次数");
            UIGuide();
        }
        // Runs last, so when the ad manager reports ads closed, the video badge is hidden whatever
        // the branch above chose.
        if (!GameFCD.adsMng.isOpenAd)
        {
            hintBtn.transform.Find("Img/videoImg").gameObject.SetActive(false);
        }
    }
    #region 画限制模式

    /// <summary>
    /// In draw-limit mode, the draw counter replaces the ink meter, and the intro dialog's first
    /// child scales up to 1.
    /// </summary>
    public void DrawModelInit()
    {
        if (LevelMng.isDrawLimit)
        {
            drawTimes.gameObject.SetActive(true);
            inkImg.gameObject.SetActive(false);
            drawLimitPanel.gameObject.SetActive(true);
            drawLimitPanel.GetChild(0).DOScale(1, 0.5f);
            drawTimes.Find("Times").GetComponent<Text>().text = "x " + LevelMng.drawTimes;
        }
        else
        {
            drawTimes.gameObject.SetActive(false);
            inkImg.gameObject.SetActive(true);
        }

    }
    public void UpdateDrawTimes()
    {
        drawTimes.Find("Times").GetComponent<Text>().text = "x " + LevelMng.drawTimes;
    }
    public void DisplayDrawLimitTip()
    {
        // Reaching zero draws reports a level fail. The tip itself is shown in every case for 1 s
        // and then hidden.
        if (LevelMng.drawTimes == 0)
        {
            AdsManager.LevelFail("level" + LevelMng.CurrentLevel);
        }
        drawLimitTip.gameObject.SetActive(true);
        int numVar = 0;
        DOTween.To(() => numVar, x => numVar = x, 1, 1f).OnComplete(
            () =>
            {
                drawLimitTip.gameObject.SetActive(false);
            });
        
    }
    void DrawLimitPlayClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        // Both dialog buttons behave the same way. The dialog shrinks to 0 with InBack and is
        // hidden, then the draw counter pulses to 1.3 and back to 1 after 1 s to draw attention to
        // it.
        drawLimitPanel.GetChild(0).DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(
            () =>
            {
                drawLimitPanel.gameObject.SetActive(false);
                drawTimes.DOScale(1.3f, 0.3f);
                int numVar = 0;
                DOTween.To(() => numVar, x => numVar = x, 1, 1f).OnComplete(
                    () =>
                    {

                        drawTimes.DOScale(1f, 0.3f);
                    });
            });
    }
    void DrawLimitCloseClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");

        drawLimitPanel.GetChild(0).DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(
            () =>
            {
                drawLimitPanel.gameObject.SetActive(false);
                drawTimes.DOScale(1.3f, 0.3f);
                int numVar = 0;
                DOTween.To(() => numVar, x => numVar = x, 1, 1f).OnComplete(
                    () =>
                    {

                        drawTimes.DOScale(1f, 0.3f);
                    });
            });
    }
    #endregion
    #region UI指引

    /// <summary>
    /// After 2 s the hint button animation plays. If the hand is not already showing, it appears
    /// after 5 s and hides 8 s later.
    /// </summary>
    void UIGuide()
    {
        int numVarStart = 0;
        int numVar = 0;
        int numVaranim = 0;

        DOTween.To(() => numVaranim, x => numVaranim = x, 1, 2f).OnComplete(
            () =>
            {
                hintBtnAnim.Play();

            });

        if (hintHand.gameObject.activeInHierarchy == false)
        {
            // Only this outer delay is stored. Killing it without completing means its OnComplete
            // never runs, so the hand is never shown.
            hintHandTweener = DOTween.To(() => numVarStart, x => numVarStart = x, 1, 5f).OnComplete(
            () =>
            {
                hintHand.gameObject.SetActive(true);
                DOTween.To(() => numVar, x => numVar = x, 1, 8f).OnComplete(
                () =>
                {
                    hintHand.gameObject.SetActive(false);
                });
            });
        }



    }
    #endregion

    #region 金币
    public void UpdateCoins(int num)
    {
        coinTxt.text = num.ToString();

    }
    #endregion

    //显示第一条提示线
    public void DisPlayFirstHintLine()
    {
        if (LevelMng.currentLevelObj.GetComponent<Level>().isDisplayHint == false)
        {
            LevelMng.currentLevelObj.GetComponent<Level>().isDisplayHint = true;
            if (LevelMng.currentLevelHintLines.Length > 0)
            {
                isHasHint = true;
                GameFCD.PlayNorAudioByName("AudioClip/Hint");
                LevelMng.currentLevelHintLines[0].SetActive(true);
            }
        }
    }

    /// <summary>
    /// The skip button snaps to its rest position, waits 1 s, then slides to x = −133 over 0.5 s.
    /// </summary>
    IEnumerator EnableSkipBtn()
    {
        RectTransform recttrans = skipBtn.GetComponent<RectTransform>();
        recttrans.anchoredPosition = new Vector2(260, 221);
        yield return new WaitForSeconds(1.0f);
        recttrans.DOAnchorPosX(-133, 0.5f);
    }

    void SkipBtnClick()
    {
        NextBtnClick();
    }
    void NextBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        GameFacade.Instance.isOpenRewardImg = true;
        // From the last level the game moves to the chapter panel. Otherwise the counters are
        // reset now, and the swap happens after a 0.5 s darkening delay.
        if (LevelMng.CurrentLevel >= LevelMng.totalLevelNum)
        {
            GameFCD.ScreenDarken(UIPanelType.ChapterPanel, false);
        }
        else
        {
            gameTimes = 1;
            isHasHint = false;
            GameFCD.ScreenDarken();
            int numVar = 0;
            DOTween.To(() => numVar, x => numVar = x, 1, 0.5f).OnComplete(
                () =>
                {
                    // Pending hint-hand and animation effects are cancelled before NextLevel, so
                    // they do not fire on the new level. Init then runs against the updated
                    // CurrentLevel.
                    if (hintHandTweener != null)
                    {
                        hintHandTweener.Kill(false);
                    }
                    StopHintBtnAnim();
                    skipBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(260, 221);
                    LevelMng.NextLevel();
                    Init();
                    AdsManager.LevelStart("level" + LevelMng.CurrentLevel);
                    StartCoroutine(CheckChallengeUpdate());
                });

        }
    }

    /// <summary>
    /// Waits 4 s, then moves the stored unlock state from 0 to 1 above level 100 and from 1 to 2
    /// above level 150, saving it under "IsOpenChallenge". Each unlock slides the challenge button
    /// to x = 90.5, holds it 2.5 s, and returns it to −140.
    /// </summary>
    IEnumerator CheckChallengeUpdate()
    {
        yield return new WaitForSeconds(4.0f);
        RectTransform recttrans = challengeBtn.GetComponent<RectTransform>();
        if (LevelManager.HIGHEST_LEVEL > 100 && GameFCD.mainPanel.isOpenChallenge == 0)
        {
            GameFCD.mainPanel.isOpenChallenge = 1;
            PlayerPrefs.SetInt("IsOpenChallenge", 1);
            PlayerPrefs.Save();
            GameFCD.mainPanel.SetChallengeBtnIcon(LevelMng.challengeSprites[0], "挑战 " + LevelMng.ChallengeCurLevel1, true);
            GameFCD.challengePanel.falldownBtn.interactable = true;
            recttrans.anchoredPosition = new Vector2(-140, 340);
            challengeImg.sprite = LevelMng.challengeSprites[0];
            recttrans.DOAnchorPosX(90.5f, 0.5f);
            yield return new WaitForSeconds(2.5f);
            recttrans.DOAnchorPosX(-140, 0.5f);
        }
        // This check reads the state the block above may have just written. A player past 150
        // whose state is 0 gets both unlocks in order in a single run.
        if (LevelManager.HIGHEST_LEVEL > 150 && GameFCD.mainPanel.isOpenChallenge == 1)
        {
            GameFCD.mainPanel.isOpenChallenge = 2;
            PlayerPrefs.SetInt("IsOpenChallenge", 2);
            PlayerPrefs.Save();
            GameFCD.mainPanel.SetChallengeBtnIcon(LevelMng.challengeSprites[1], "挑战 " + LevelMng.ChallengeCurLevel2, true);
            GameFCD.challengePanel.hitheadBtn.interactable = true;
            recttrans.anchoredPosition = new Vector2(-140, 340);
            challengeImg.sprite = LevelMng.challengeSprites[1];
            recttrans.DOAnchorPosX(90.5f, 0.5f);
            yield return new WaitForSeconds(2.5f);
            recttrans.DOAnchorPosX(-140, 0.5f);
        }


    }
}

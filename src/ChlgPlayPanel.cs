/*
 * Runs the challenge-mode play screen. Awake finds the child UI by hierarchy path and wires the
 * buttons. OnEnter shapes the HUD for the current challengeType: lives for falldown, a timer and
 * score bar for hithead. Replay, game-over retry, revive and next-level flows all call
 * LevelMng.LoadChallengeLevel with a mode index (0–4) and a zero-based level taken from the
 * one-based ChallengeCurLevelN counters, then move the main camera. Many steps are delayed by
 * empty DOTween tweens used as timers, started next to GameFCD.ScreenDarken. Pausing sets
 * Time.timeScale to 0, and each exit from the pause panel sets it back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class ChlgPlayPanel : BasePanel
{
    #region Fields
    /// <summary>
    /// Cached facade; the getter fills it from GameFacade.Instance on first read, so it can be used
    /// before or after Awake.
    /// </summary>
    private GameFacade gameFcd;
    public GameFacade GameFCD
    {
        get { if (gameFcd == null) { gameFcd = GameFacade.Instance; } return gameFcd; }
    }
    /// <summary>
    /// Filled lazily from GameFacade.Instance.LevelMng on first read of LevelMng, in the same way
    /// as GameFCD.
    /// </summary>
    private LevelManager levelMng;
    public LevelManager LevelMng
    {
        get { if (levelMng == null) { levelMng = GameFacade.Instance.LevelMng; } return levelMng; }
    }
    [HideInInspector]
    public Text coinTxt;
    private Text themeTxt;
    private Button pauseBtn;
    private Button eraserBtn;
    private Button replayBtn;
    private Transform levelPointTrans;
    private Transform bloodTrans;
    private Transform[] levelPoints;
    private Image[] bloods;
    /// <summary>
    /// Falldown lives. Init and GONoBtnClick set it to 3, ReplayBtnClick takes one away, and a
    /// revive sets it to 1. Icons with index below this value are opaque and the rest are drawn at
    /// half alpha.
    /// </summary>
    private int bloodsValue = 3;//生命值
    [HideInInspector]
    public Transform timeProgressTrans;//时间进度条对象
    [HideInInspector]
    public Image timeProgress;//时间进度条
    [HideInInspector]
    public Text scoreTxt;
    [HideInInspector]
    public Text addScoreTxt;
    [HideInInspector]
    public Text perfectTxt;
    [HideInInspector]
    public int hitHead = 0;
    [HideInInspector]
    public Vector3 continuePoint = Vector3.zero;//继续开始的地方
    [HideInInspector]
    public ChallengeTimeProgress challengeTimeProgress;
    /// <summary>
    /// Cleared by HitHeadInit and set by HitHeadTimeInit, next to the matching flag on
    /// challengeTimeProgress.
    /// </summary>
    private bool isUpdateTime = false;//是否更新时间
    [HideInInspector]
    public int hitHeadScore = 0;//击中头的分数
    [HideInInspector]
    public bool isGoonHithead = false;//击中头是否复活
    public bool isStarted = false;

    private RectTransform falldownEffectTrans;

    private Transform luckPanel;//幸运大转盘
    //暂停面板
    private Transform pausePanel;
    private Button levelsBtn;
    private Button pauseReplayBtn;
    private Button resumeBtn;
    private Button homeBtn;
    private Button audioBtn;
    private Button musicBtn;
    private Button closeBtn;
    //游戏结束面板
    private Transform gameoverPanel;
    private Transform goFalldownPanel;
    private Transform goHitheatPanel;
    private RectTransform gameoverTop;
    private RectTransform gameoverBottom;
    private Button gameoverBackBtn;
    private Button gameoverNoBtn;
    private Button gameoverYesBtn;
    private Text gameoverCoinTxt;
    [HideInInspector]
    public Image timeCircle;
    private Text hitheadScore;
    private Text hitheadBestScore;
    
    private Transform loadEffectPanel;//加载关卡特效
    private RectTransform loadEffectBg;
    private Image loadEffectType;
    private Text loadEffectTxt;
    [HideInInspector]
    public ChallengeType challengeType;
    [HideInInspector]
    public bool isPlayFalldownUIAnim = false;
    #endregion

    #region Unity Callback
    private void Awake()
    {
        #region 获取对象
        //暂停面板
        pausePanel = transform.Find("PausePanel").transform;
        luckPanel = transform.Find("LuckPanel").transform;
        // Gives the luck wheel the facade's pass panel before the wheel is first shown.
        luckPanel.GetComponent<LuckPanel>().passpanel = GameFacade.Instance.passPanel;
        loadEffectPanel = transform.Find("LoadEffectPanel").transform;
        falldownEffectTrans = transform.Find("Effects/Falldown").GetComponent<RectTransform>();
        coinTxt = transform.Find("Top/CoinTxt").GetComponent<Text>();
        themeTxt = transform.Find("Top/Tips").GetComponent<Text>();
        pauseBtn = transform.Find("Top/PauseBtn").GetComponent<Button>();
        eraserBtn = transform.Find("Menu/EraserBtn").GetComponent<Button>();
        replayBtn = transform.Find("Menu/ReplayBtn").GetComponent<Button>();
        levelsBtn = transform.Find("PausePanel/Panel/LevelsBtn").GetComponent<Button>();
        pauseReplayBtn = transform.Find("PausePanel/Panel/ReplayBtn").GetComponent<Button>();
        resumeBtn = transform.Find("PausePanel/Panel/ContinueBtn").GetComponent<Button>();
        homeBtn = transform.Find("PausePanel/Panel/HomeBtn").GetComponent<Button>();
        audioBtn = transform.Find("PausePanel/Panel/AudioBtn").GetComponent<Button>();
        musicBtn = transform.Find("PausePanel/Panel/MusicBtn").GetComponent<Button>();
        closeBtn = transform.Find("PausePanel/Panel/CloseBtn").GetComponent<Button>();
        loadEffectBg = loadEffectPanel.Find("Panel/Bg").GetComponent<RectTransform>();
        loadEffectType = loadEffectPanel.Find("Panel/Type").GetComponent<Image>();
        loadEffectTxt = loadEffectPanel.Find("Panel/Txt").GetComponent<Text>();
        levelPointTrans = transform.Find("Menu/LevelPoints").transform;
        bloodTrans = transform.Find("Menu/Bloods").transform;
        //游戏结束面板
        gameoverPanel = transform.Find("GOPanel").transform;
        gameoverTop = gameoverPanel.Find("Top").GetComponent<RectTransform>();
        gameoverBottom = gameoverPanel.Find("Bottom").GetComponent<RectTransform>();
        goFalldownPanel = gameoverPanel.Find("Panel/Falldown").transform;
        goHitheatPanel = gameoverPanel.Find("Panel/Hithead").transform;
        gameoverBackBtn = gameoverTop.Find("BackBtn").GetComponent<Button>();
        gameoverNoBtn = gameoverBottom.Find("NoBtn").GetComponent<Button>();
        gameoverYesBtn = gameoverBottom.Find("YesBtn").GetComponent<Button>();
        gameoverCoinTxt = gameoverTop.Find("CoinTxt").GetComponent<Text>();
        hitheadScore = goHitheatPanel.Find("Score").GetComponent<Text>();
        hitheadBestScore = goHitheatPanel.Find("BestScore").GetComponent<Text>();
        timeCircle = goHitheatPanel.Find("TimeCircle").GetComponent<Image>();
        //levelPoints
        levelPoints = new Transform[levelPointTrans.childCount];

        for (int i = 0; i < levelPoints.Length; i++)
        {
            levelPoints[i] = levelPointTrans.GetChild(i);
        }
        //bloods
        bloods = new Image[bloodTrans.childCount];
        for (int i = 0; i < bloods.Length; i++)
        {
            bloods[i] = bloodTrans.GetChild(i).GetComponent<Image>();
        }
        //击中头时需要的参数
        timeProgressTrans = transform.Find("Menu/TimeImg").transform;
        timeProgress = timeProgressTrans.Find("Time/progress").GetComponent<Image>();
        scoreTxt = timeProgressTrans.Find("ScoreTxt/score").GetComponent<Text>();
        addScoreTxt = timeProgressTrans.Find("ScoreTxt/addscore").GetComponent<Text>();
        perfectTxt = timeProgressTrans.Find("ScoreTxt/score/perfect").GetComponent<Text>();
        // The component on the time bar root; HitHeadInit and HitHeadTimeInit drive it.
        challengeTimeProgress = timeProgressTrans.GetComponent<ChallengeTimeProgress>();
        #endregion

        #region 暂停面板
        // Listeners are added in Awake, which runs once per instance, so entering the panel again
        // does not add them twice.
        pauseBtn.onClick.AddListener(PauseBtnClick);
        eraserBtn.onClick.AddListener(EraserBtnClick);
        replayBtn.onClick.AddListener(ReplayBtnClick);
        levelsBtn.onClick.AddListener(LevelsBtnClick);
        pauseReplayBtn.onClick.AddListener(PauseReplayBtnClick);
        resumeBtn.onClick.AddListener(ResumeBtnClick);
        homeBtn.onClick.AddListener(HomeBtnClick);
        audioBtn.onClick.AddListener(AudioBtnClick);
        musicBtn.onClick.AddListener(MusicBtnClick);
        closeBtn.onClick.AddListener(CloseBtnClick);
        #endregion

        #region 游戏结束面板
        gameoverBackBtn.onClick.AddListener(GOBackClick);
        gameoverNoBtn.onClick.AddListener(GONoBtnClick);
        gameoverYesBtn.onClick.AddListener(GOYesBtnClick);

        // With ads off, the Image child of the Yes button is hidden, because GOYesBtnClick then
        // revives without showing an ad.
        if (GameFCD.adsMng.isOpenAd == false)
        {
            gameoverYesBtn.transform.Find("Image").gameObject.SetActive(false);
        }
        #endregion
    }

    private void Start()
    {

    }

    private void Update()
    {

    }
    #endregion

    #region BasePanel
    public override void OnEnter()
    {
        base.OnEnter();
        gameObject.SetActive(true);
        // Init must run before the coin refresh; it chooses which HUD parts are visible for
        // challengeType.
        Init();
        UpdateCoins(GameFCD.coinNum);

    }

    public override void OnPause()
    {
        base.OnPause();
        gameObject.SetActive(false);

    }

    public override void OnResume()
    {
        base.OnResume();
        gameObject.SetActive(true);

    }

    public override void OnExit()
    {
        base.OnExit();
        gameObject.SetActive(false);
        // Also hides the pause panel and sets Time.timeScale back to 1, so leaving while paused
        // does not keep the game frozen.
        CloseBtnClick();
    }
    #endregion

    #region 功能函数
    /// <summary>
    /// 更新金币数量
    /// </summary>
    /// <param name="num"></param>
    public void UpdateCoins(int num)
    {
        // Changes only the label; the stored coin count is not touched.
        coinTxt.text = num.ToString();
    }
    #region 按钮点击
    /// <summary>
    /// 橡皮擦按钮点击
    /// </summary>
    private void EraserBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        // An erase costs 100 coins. With fewer, the click only plays the sound. For example, 250
        // coins become 150, are saved, and a "-100" popup appears.
        if (GameFCD.coinNum < 100) { return; }

        // The list belongs to the current ChallengeLevel. Entries can already be destroyed, hence
        // the null check. DestroyImmediate removes the lines within this frame, and Clear then
        // drops the dead references.
        List<Rigidbody2D> lineRigidList = LevelMng.currentLevelObj.GetComponent<ChallengeLevel>().lineRigidList;
        GameFCD.coinNum -= 100;
        UpdateCoins(GameFCD.coinNum);
        GameFCD.SaveCoinData();
        for (int i = 0; i < lineRigidList.Count; i++)
        {
            if (lineRigidList[i] != null)
            {
                DestroyImmediate(lineRigidList[i].gameObject);
            }
        }
        lineRigidList.Clear();
        // A negative amount is shown without a plus sign, as "-100".
        FalldownCoinEffect(-100);
    }
    /// <summary>
    /// 重玩关卡
    /// </summary>
    public void ReplayBtnClick()
    {
        // Ignored while the current level's ChallengeLevel component is disabled. With no level
        // object the replay goes ahead.
        if (LevelMng.currentLevelObj != null)
        {
            if (LevelMng.currentLevelObj.GetComponent<ChallengeLevel>().enabled == false)
            {
                return;
            }
        }
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        int i = 0;
        // An empty tween from 0 to 1 used as a 0.5 s timer. The reload in OnComplete runs half a
        // second after the ScreenDarken call below. By DOTween's default it runs on scaled time,
        // so it stalls while timeScale is 0.
        DOTween.To(() => i, x => i = x, 1, 0.5f).OnComplete(() =>
        {
            switch (challengeType)
            {
                case ChallengeType.falldown:
                    // Each falldown replay costs a life. From 3 to 2, bloods[0] and [1] stay
                    // opaque and [2] dims. From 1 to 0, the level is destroyed and the game-over
                    // panel opens.
                    bloodsValue--;
                    if (bloodsValue > 0)
                    {
                        // Level and camera arrays are zero-based, while ChallengeCurLevel1 is
                        // one-based: level 2 loads index 1.
                        LevelMng.LoadChallengeLevel(0, LevelMng.ChallengeCurLevel1 - 1);
                        GameFCD.mainCamera.transform.position = GameFCD.challengePanel.falldownCamPos[LevelMng.ChallengeCurLevel1 - 1];
                        // Runs after the reload, so the ball and the level camera start at
                        // continuePoint rather than at the level start.
                        LevelMng.currentLevelObj.GetComponent<ChallengeLevel>().ball.position = continuePoint;
                        LevelMng.currentLevelObj.GetComponent<ChallengeLevel>().camPos = new Vector3(0, continuePoint.y - 2.329f, -20);
                        Debug.Log(continuePoint + "复活位置");
                        for (int j = 0; j < bloods.Length; j++)
                        {
                            if (j <= bloodsValue - 1)
                            {
                                bloods[j].color = new Color(1, 1, 1, 1);
                            }
                            else
                            {
                                bloods[j].color = new Color(1, 1, 1, .5f);
                            }
                        }
                    }
                    else
                    {
                        if (LevelMng.currentLevelObj != null)
                        {
                            DestroyImmediate(LevelMng.currentLevelObj);
                        }
                        Debug.Log("没有生命值，游戏结束");
                        EnableGOPanel();
                    }
                    break;
                case ChallengeType.hithead:
                    // Hithead nests a second 0.5 s timer and a second ScreenDarken, so the reload
                    // lands about 1 s after the click. No life is spent.
                    int j2 = 0;
                    DOTween.To(() => j2, x => j2 = x, 1, 0.5f).OnComplete(() =>
                    {
                        LevelMng.LoadChallengeLevel(1, LevelMng.ChallengeCurLevel2 - 1);
                        HitHeadInit();
                    });
                    GameFCD.ScreenDarken();
                    break;
                // The remaining modes reload with mode index 2, 3 or 4 and their own one-based
                // counter.
                case ChallengeType.wormhole:
                    LevelMng.LoadChallengeLevel(2, LevelMng.ChallengeCurLevel3 - 1);
                    GameFCD.mainCamera.transform.position = GameFCD.challengePanel.falldownCamPos[LevelMng.ChallengeCurLevel3 - 1];
                    break;
                case ChallengeType.maze:
                    LevelMng.LoadChallengeLevel(3, LevelMng.ChallengeCurLevel4 - 1);
                    GameFCD.mainCamera.transform.position = GameFCD.challengePanel.falldownCamPos[LevelMng.ChallengeCurLevel4 - 1];
                    break;
                case ChallengeType.ghost:
                    LevelMng.LoadChallengeLevel(4, LevelMng.ChallengeCurLevel5 - 1);
                    GameFCD.mainCamera.transform.position = GameFCD.challengePanel.falldownCamPos[LevelMng.ChallengeCurLevel5 - 1];
                    break;
                default:
                    break;
            }
        });
        GameFCD.ScreenDarken();
    }
    /// <summary>
    /// 暂停按钮点击
    /// </summary>
    private void PauseBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        // Freezes scaled time. The pop-in tween uses SetUpdate(true) so it runs on unscaled time;
        // otherwise it would not move at timeScale 0.
        Time.timeScale = 0;
        Transform panel = pausePanel.Find("Panel").transform;
        // Reset to scale 0 before activation, so the panel grows from nothing on every open.
        panel.localScale = Vector3.zero;
        pausePanel.gameObject.SetActive(true);
        panel.DOScale(1, .5f).SetEase(Ease.OutBounce).SetUpdate(true);
    }
    /// <summary>
    /// 选择关卡按钮点击
    /// </summary>
    private void LevelsBtnClick()
    {
        // Time is restored before leaving, because pause may have left it at 0.
        Time.timeScale = 1;
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        GameFCD.ScreenDarken(UIPanelType.ChallengePanel, false);
        // Refreshes the home challenge button with the current level before the level object is
        // removed.
        UpdateHomeChallengeBtn();
        if (LevelMng.currentLevelObj != null)
        {
            Destroy(LevelMng.currentLevelObj);
        }
    }
    /// <summary>
    /// 暂停界面的重玩按钮
    /// </summary>
    private void PauseReplayBtnClick()
    {
        Time.timeScale = 1;
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        // Closes the pause panel first and then replays. If ReplayBtnClick returns early, the
        // player is simply back on the running level.
        CloseBtnClick();
        ReplayBtnClick();
    }
    /// <summary>
    /// 暂停界面的继续按钮
    /// </summary>
    private void ResumeBtnClick()
    {
        Time.timeScale = 1;
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        CloseBtnClick();
    }
    /// <summary>
    /// 暂停界面的HOME按钮
    /// </summary>
    private void HomeBtnClick()
    {
        Time.timeScale = 1;
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        // Hidden directly, because this path does not go through CloseBtnClick.
        pausePanel.gameObject.SetActive(false);
        UpdateHomeChallengeBtn();
        GameFacade.Instance.ScreenDarken(UIPanelType.MainPanel, true);
        if (LevelMng.currentLevelObj != null)
        {
            Destroy(LevelMng.currentLevelObj);
        }
    }
    /// <summary>
    /// 声音按钮
    /// </summary>
    private void AudioBtnClick()
    {
        // Toggles and applies the flag, updates this panel's icons, then asks the main and play
        // panels to refresh theirs. UpdateAudioActive is the matching call that keeps this panel
        // in sync.
        GameFCD.isNormalOff = !GameFCD.isNormalOff;
        GameFCD.NormalAudioCtrl(GameFCD.isNormalOff);
        audioBtn.transform.Find("On").gameObject.SetActive(!GameFCD.isNormalOff);
        audioBtn.transform.Find("Off").gameObject.SetActive(GameFCD.isNormalOff);
        //同步其他面板的声音图标
        GameFCD.mainPanel.UpdateAudioActive();
        GameFCD.playPanel.UpdateAudioActive();
    }
    /// <summary>
    /// 音乐开启
    /// </summary>
    private void MusicBtnClick()
    {
        GameFCD.isMusicOff = !GameFCD.isMusicOff;
        GameFCD.MusicAudioCtrl(GameFCD.isMusicOff);
        musicBtn.transform.Find("On").gameObject.SetActive(!GameFCD.isMusicOff);
        musicBtn.transform.Find("Off").gameObject.SetActive(GameFCD.isMusicOff);
        //同步其他面板的声音图标
        GameFCD.mainPanel.UpdateAudioActive();
        GameFCD.playPanel.UpdateAudioActive();
    }
    /// <summary>
    /// 关闭按钮（暂停界面关闭）
    /// </summary>
    private void CloseBtnClick()
    {
        // Shared by the close, resume and pause-replay buttons and by OnExit; each of them leaves
        // time running at normal speed.
        Time.timeScale = 1;
        pausePanel.gameObject.SetActive(false);
    }
    /// <summary>
    /// 刷新按钮开关状态
    /// </summary>
    public void UpdateAudioActive()
    {
        // Each On/Off pair is set from the same flag, so exactly one icon of each pair is visible.
        audioBtn.transform.Find("On").gameObject.SetActive(!GameFCD.isNormalOff);
        audioBtn.transform.Find("Off").gameObject.SetActive(GameFCD.isNormalOff);
        musicBtn.transform.Find("On").gameObject.SetActive(!GameFCD.isMusicOff);
        musicBtn.transform.Find("Off").gameObject.SetActive(GameFCD.isMusicOff);
    }
    #endregion

    #region 游戏结束
    /// <summary>
    /// 更新Home界面的挑战按钮上的图标
    /// </summary>
    private void UpdateHomeChallengeBtn()
    {
        // The sprite index equals the mode index. The label is the prefix text followed by the
        // current one-based level.
        switch (challengeType)
        {
            case ChallengeType.falldown:
                GameFCD.mainPanel.SetChallengeBtnIcon(LevelMng.challengeSprites[0], "挑战 " + LevelMng.ChallengeCurLevel1, false);
                break;
            case ChallengeType.hithead:
                GameFCD.mainPanel.SetChallengeBtnIcon(LevelMng.challengeSprites[1], "挑战 " + LevelMng.ChallengeCurLevel2, false);
                break;
            case ChallengeType.wormhole:
                GameFCD.mainPanel.SetChallengeBtnIcon(LevelMng.challengeSprites[2], "挑战 " + LevelMng.ChallengeCurLevel3, false);
                break;
            case ChallengeType.maze:
                GameFCD.mainPanel.SetChallengeBtnIcon(LevelMng.challengeSprites[3], "挑战 " + LevelMng.ChallengeCurLevel4, false);
                break;
            case ChallengeType.ghost:
                GameFCD.mainPanel.SetChallengeBtnIcon(LevelMng.challengeSprites[4], "挑战 " + LevelMng.ChallengeCurLevel5, false);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 显示游戏结束界面
    /// </summary>
    public void EnableGOPanel()
    {
        UpdateGOCoin();
        // Places the top bar at y 170 and the bottom at y -600, then slides both to 0 over 0.5 s.
        gameoverTop.anchoredPosition = new Vector2(0, 170);
        gameoverBottom.anchoredPosition = new Vector2(0, -600);
        gameoverPanel.gameObject.SetActive(true);
        // No starts hidden. Falldown shows it at once, hithead shows it after the 4 s timer
        // circle, and the other modes keep it hidden.
        gameoverNoBtn.gameObject.SetActive(false);
        gameoverTop.DOAnchorPosY(0, 0.5f).SetEase(Ease.InOutBack);
        gameoverBottom.DOAnchorPosY(0, 0.5f).SetEase(Ease.InOutBack).OnComplete(()=> 
        {
            gameoverYesBtn.transform.localScale = Vector3.one;
            // Pulses Yes between 1 and 1.1; 8 yoyo loops of 0.5 s give four out-and-back beats
            // over 4 s.
            gameoverYesBtn.transform.DOScale(1.1f, .5f).SetLoops(8, LoopType.Yoyo);
        });
        switch (challengeType)
        {
            case ChallengeType.falldown:
                GOPanelActive(true, false);
                gameoverNoBtn.gameObject.SetActive(true);
                break;
            case ChallengeType.hithead:
                GOPanelActive(false, true);
                HitHeadTimeCircle();
                break;
            case ChallengeType.wormhole:
                break;
            case ChallengeType.maze:
                break;
            case ChallengeType.ghost:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 击中头游戏结束的时间条
    /// </summary>
    private void HitHeadTimeCircle()
    {
        // Drains the ring from full to empty linearly over 4 s, then pops the No button in from
        // scale 0 over 0.5 s.
        timeCircle.fillAmount = 1;
        timeCircle.DOFillAmount(0, 4).SetEase(Ease.Linear).OnComplete(()=> 
        {
            gameoverNoBtn.transform.localScale = Vector3.zero;
            gameoverNoBtn.gameObject.SetActive(true);
            gameoverNoBtn.transform.DOScale(1, 0.5f);
        });
    }
    /// <summary>
    /// 游戏结束不同界面显示
    /// </summary>
    private void GOPanelActive(bool falldown, bool hithead)
    {
        // Exactly one of the two game-over sub-panels is shown, chosen by the flags passed in.
        goFalldownPanel.gameObject.SetActive(falldown);
        goHitheatPanel.gameObject.SetActive(hithead);
    }
    /// <summary>
    /// 游戏结束返回按钮
    /// </summary>
    private void GOBackClick()
    {
        // Clears the revive flag and starts the level-select transition. The panel is hidden 0.5 s
        // later, so it stays visible while the screen darkens.
        isGoonHithead = false;
        LevelsBtnClick();
        int i = 0;
        DOTween.To(() => i, x => i = x, 1, 0.5f).OnComplete(() =>
        {
            gameoverPanel.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// 游戏结束不 重试按钮
    /// </summary>
    private void GONoBtnClick()
    {
        // Retries from the level start. Falldown gets all 3 lives back and the ball is not moved
        // to continuePoint. Hithead clears the revive flag and resets its timer and score.
        gameoverPanel.gameObject.SetActive(false);
        switch (challengeType)
        {
            case ChallengeType.falldown:
                LevelMng.LoadChallengeLevel(0, LevelMng.ChallengeCurLevel1 - 1);
                GameFCD.mainCamera.transform.position = GameFCD.challengePanel.falldownCamPos[LevelMng.ChallengeCurLevel1 - 1];
                bloodsValue = 3;
                for (int j = 0; j < bloods.Length; j++)
                {
                    bloods[j].color = new Color(1, 1, 1, 1);
                }
                break;
            case ChallengeType.hithead:
                isGoonHithead = false;
                LevelMng.LoadChallengeLevel(1, LevelMng.ChallengeCurLevel2 - 1);
                HitHeadInit();
                break;
            case ChallengeType.wormhole:
                break;
            case ChallengeType.maze:
                break;
            case ChallengeType.ghost:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 游戏结束 复活按钮
    /// </summary>
    private void GOYesBtnClick()
    {
        // Revives at once in a test package or with ads off; otherwise a rewarded ad is shown and
        // GOYesCallBackIncent decides.
        if (GameFCD.isTestPackage || !GameFCD.adsMng.isOpenAd)
        {
            GOYesGoon();
        }else
        {
            GameFCD.adsMng.ShowIncent(GOYesCallBackIncent);
        }
    }

    private void GOYesGoon()
    {
        gameoverPanel.gameObject.SetActive(false);
        switch (challengeType)
        {
            case ChallengeType.falldown:
                Debug.Log("下落复活");
                // A falldown revive leaves one life, so bloods[0] is opaque and the rest are
                // dimmed. The ball restarts at continuePoint.
                bloodsValue = 1;
                if (bloodsValue > 0)
                {
                    LevelMng.LoadChallengeLevel(0, LevelMng.ChallengeCurLevel1 - 1);
                    GameFCD.mainCamera.transform.position = GameFCD.challengePanel.falldownCamPos[LevelMng.ChallengeCurLevel1 - 1];
                    LevelMng.currentLevelObj.GetComponent<ChallengeLevel>().ball.position = continuePoint;
                    LevelMng.currentLevelObj.GetComponent<ChallengeLevel>().camPos = new Vector3(0, continuePoint.y - 2.329f, -20);
                    Debug.Log(continuePoint + "复活位置");
                    for (int j = 0; j < bloods.Length; j++)
                    {
                        if (j <= bloodsValue - 1)
                        {
                            bloods[j].color = new Color(1, 1, 1, 1);
                        }
                        else
                        {
                            bloods[j].color = new Color(1, 1, 1, .5f);
                        }
                    }
                }
                break;
            case ChallengeType.hithead:
                Debug.Log("击中头复活");
                // HitHeadInit clears scoreTxt, so the saved score must be written after it; in the
                // reverse order the carried score would be wiped.
                isGoonHithead = true;
                LevelMng.LoadChallengeLevel(1, LevelMng.ChallengeCurLevel2 - 1);
                HitHeadInit();
                scoreTxt.text = hitHeadScore.ToString();
                break;
            case ChallengeType.wormhole:
                break;
            case ChallengeType.maze:
                break;
            case ChallengeType.ghost:
                break;
            default:
                break;
        }
    }

    private void GOYesCallBackIncent(bool result)
    {
        if (result)
        {
            GOYesGoon();
        }
        else
        {
            // When the ad fails, only a toast appears and the game-over panel stays open.
            TJSDKBase.Instance.ShowToast("暂无视频");
        }
    }

    /// <summary>
    /// 对局结束更新分数
    /// </summary>
    public void GOUpdateHitheadScore(int bestscore,int score)
    {
        // Writes the best score and the round score into the hithead game-over labels.
        hitheadBestScore.text = bestscore.ToString();
        hitheadScore.text = score.ToString();
    }

    #endregion
    /// <summary>
    /// 刷新金币
    /// </summary>
    private void UpdateGOCoin()
    {
        // Shows the current facade coin total on the game-over top bar.
        gameoverCoinTxt.text = GameFCD.coinNum.ToString();
    }
    /// <summary>
    /// 金币数量变动数字
    /// </summary>
    public void PlayCoinAnim(int coinNum)
    {
        // Counts the label from the current total to total plus coinNum over 1 s; 500 with +50
        // ticks up to 550. OnComplete sets the exact end value. coinNum is only read.
        int coin= GameFacade.Instance.coinNum + coinNum;
        int tempCoin=GameFacade.Instance.coinNum;
        DOTween.To(() => tempCoin, x => tempCoin = x, coin, 1f).OnUpdate(()=> 
        {
            coinTxt.text = tempCoin.ToString();
        }).OnComplete(() => {
            coinTxt.text = coin.ToString();
        });
    }

    #region 加载关卡函数
    /// <summary>
    /// 加载下一关
    /// </summary>
    public void LoadNextLevel()
    {
        switch (challengeType)
        {
            case ChallengeType.falldown:
                // The counter is raised before the coroutine, which lowers it again if it passes
                // the last level.
                LevelMng.ChallengeCurLevel1++;
                StartCoroutine(LoadLevelFalldown());
                break;
            case ChallengeType.hithead:
                break;
            case ChallengeType.wormhole:
                break;
            case ChallengeType.maze:
                break;
            case ChallengeType.ghost:
                break;
            default:
                break;
        }

    }

    IEnumerator LoadLevelFalldown()
    {
        // Timeline: wait 0.5 s, darken, wait 0.5 s, then check the new level. WaitForSeconds uses
        // scaled time.
        yield return new WaitForSeconds(0.5f);
        GameFCD.ScreenDarken();
        yield return new WaitForSeconds(0.5f);
        // Past the end, for example counter 7 with 6 levels: the counter goes back to 6 and the
        // player returns to level select.
        if (LevelMng.ChallengeCurLevel1 > LevelMng.challenge1s.Length)
        {
            LevelMng.ChallengeCurLevel1--;
            Debug.Log("无更多下落关卡");
            LevelsBtnClick();
            UpdateHomeChallengeBtn();
        }
        else
        {
            isPlayFalldownUIAnim = true;
            themeTxt.text = "下落" + LevelMng.ChallengeCurLevel1 + "/6";
            LevelMng.LoadChallengeLevel(0, LevelMng.ChallengeCurLevel1 - 1);
            GameFCD.mainCamera.transform.position = GameFCD.challengePanel.falldownCamPos[LevelMng.ChallengeCurLevel1 - 1];
            // Banner: the icon comes in from x -700 and the text from 850, they settle at -250 and
            // 183, hold 1.5 s, leave to 700 and -800, then the background shrinks and the panel
            // hides.
            loadEffectType.rectTransform.anchoredPosition = new Vector2(-700, 0);
            loadEffectTxt.rectTransform.anchoredPosition = new Vector2(850, 0);
            loadEffectType.sprite = LevelMng.challengeSprites[0];
            loadEffectTxt.text = "挑战" + LevelMng.ChallengeCurLevel1.ToString();
            loadEffectPanel.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            loadEffectBg.DOScaleY(1, .5f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.5f);
            loadEffectType.rectTransform.DOAnchorPosX(-250, .5f);
            loadEffectTxt.rectTransform.DOAnchorPosX(183, .5f);
            yield return new WaitForSeconds(1.5f);
            loadEffectType.rectTransform.DOAnchorPosX(700, .5f);
            loadEffectTxt.rectTransform.DOAnchorPosX(-800, .5f);
            yield return new WaitForSeconds(.5f);
            loadEffectBg.DOScaleY(0, .5f).OnComplete(() =>
            {
                loadEffectPanel.gameObject.SetActive(false);
            });
            // Progress is saved only after a successful advance, as the five one-based counters in
            // mode order, joined by commas (for example "3,1,1,1,1").
            string challengeData = LevelMng.ChallengeCurLevel1 + "," + LevelMng.ChallengeCurLevel2 + "," + LevelMng.ChallengeCurLevel3 + "," + LevelMng.ChallengeCurLevel4 + "," + LevelMng.ChallengeCurLevel5;
            PlayerPrefs.SetString("ChallengeCurLevel", challengeData);
            PlayerPrefs.Save();
        }
    }
    #endregion

    public void FalldownCoinEffect(int coinnum)
    {
        // Refreshes the label from coinNum, which callers change before this call.
        UpdateCoins(GameFCD.coinNum);
        // Loads and instantiates the prefab on every call. worldPositionStays false keeps its
        // UI-local layout under the effects node.
        GameObject coinObj = Instantiate(Resources.Load("UI/Effect/coinAnim")) as GameObject;
        coinObj.transform.SetParent(falldownEffectTrans, false);
        RectTransform selfrect = coinObj.GetComponent<RectTransform>();
        selfrect.anchoredPosition = new Vector3(0,-624,0);
        // Positive amounts get a "+"; zero shows "0" and negatives keep their minus sign.
        if (coinnum > 0)
        {
            coinObj.transform.GetComponentInChildren<Text>().text = "+"+ coinnum.ToString();
        }
        else
        {
            coinObj.transform.GetComponentInChildren<Text>().text = coinnum.ToString();
        }
        // Rises 100 units while fading out over 1.5 s; the popup destroys itself when the fade
        // ends.
        selfrect.DOAnchorPosY(selfrect.anchoredPosition.y + 100, 1.5f);
        coinObj.GetComponent<CanvasGroup>().DOFade(0, 1.5f).OnComplete(() => 
        {
            Destroy(coinObj);
        });
    }

    public void PassLevel()
    {
        Debug.Log("过关2");
        // Only falldown reacts to a cleared level; the other modes do nothing here.
        switch (challengeType)
        {
            case ChallengeType.falldown:
                Debug.Log("过关3"+ GameFCD.coinNum);
                PassChallengeFalldown();
                break;
            case ChallengeType.hithead:
                break;
            case ChallengeType.wormhole:
                break;
            case ChallengeType.maze:
                break;
            case ChallengeType.ghost:
                break;
            default:
                break;
        }
    }



    private void PassChallengeFalldown()
    {
        Debug.Log("过关4" + GameFCD.coinNum);
        int i = 0;
        // Opens the luck wheel after a 1 s timer tween.
        DOTween.To(() => i, x => i = x, 1, 1f).OnComplete(()=> 
        {
            
            luckPanel.gameObject.SetActive(true);
        });
    }
    #endregion
    #region 动态初始化页面
    /// <summary>
    /// 初始化页面
    /// </summary>
    private void Init()
    {
        // Falldown shows the eraser, replay and lives, resets to 3 opaque lives and shows the
        // level over 6. Hithead hides those and shows the timer bar instead.
        switch (challengeType)
        {
            case ChallengeType.falldown:
                eraserBtn.gameObject.SetActive(true);
                replayBtn.gameObject.SetActive(true);
                bloodTrans.gameObject.SetActive(true);
                levelPointTrans.gameObject.SetActive(false);
                timeProgressTrans.gameObject.SetActive(false);
                bloodsValue = 3;
                for (int j = 0; j < bloods.Length; j++)
                {
                    bloods[j].color = new Color(1, 1, 1, 1);
                }
                themeTxt.text = "下落"+ LevelMng.ChallengeCurLevel1+"/6";
                break;
            case ChallengeType.hithead:
                eraserBtn.gameObject.SetActive(false);
                replayBtn.gameObject.SetActive(false);
                bloodTrans.gameObject.SetActive(false);
                levelPointTrans.gameObject.SetActive(false);
                timeProgressTrans.gameObject.SetActive(true);
                themeTxt.text = "击中头";
                HitHeadInit();
                break;
            case ChallengeType.wormhole:
                break;
            case ChallengeType.maze:
                break;
            case ChallengeType.ghost:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 初始化击中头时的一些参数
    /// </summary>
    public void HitHeadInit()
    {
        // Resets the round: score texts are empty, and the bar is set to 10 s total, 10 s left and
        // a 3.3 s warning, full and stopped. Timing starts only when HitHeadTimeInit is called.
        hitHead = 0;
        perfectTxt.text = string.Empty;
        scoreTxt.text = string.Empty;
        addScoreTxt.text = string.Empty;
        challengeTimeProgress.totalTime = 10f;
        challengeTimeProgress.currentTime = 10f;
        challengeTimeProgress.warningTime = 3.3f;
        challengeTimeProgress.timeImg.fillAmount = 1;
        isUpdateTime = false;
        challengeTimeProgress.isUpdateTime = false;
        challengeTimeProgress.StopWarningAnim();
    }
    /// <summary>
    /// 击中头进入
    /// </summary>
    public void HitHeadTimeInit(float totaltime, float currenttime, float warningtime)
    {
        // Passes the values through to the bar and marks this panel's timing as active.
        challengeTimeProgress.HitHeadTimeInit(totaltime, currenttime, warningtime);
        isUpdateTime = true;
    }
    #endregion
}

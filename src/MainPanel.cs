/*
 * Drives the main menu panel: Awake finds every child widget by hierarchy path and wires the
 * button listeners, and the panel-stack callbacks (OnEnter, OnPause, OnResume, OnExit) show or
 * hide the object. The play button either sends the player to the chapter panel or loads the
 * current level after a half-second tween. Redeeming a code runs from the submit button into the
 * ads manager's RedeemCode, and RedeemGift shows the result, then adds coins through a coroutine
 * or adds hints straight to PlayerPrefs. The sound toggles flip flags on GameFacade and copy the
 * new state onto the play panels. The manager references are fetched lazily from singletons and
 * cached.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class MainPanel : BasePanel
{
    private UIManager uiManager;
    /// <summary>
    /// Fetches UIManager.Instance on first read and reuses the cached reference after that.
    /// </summary>
    public UIManager UIMng
    {
        get
        {
            if(uiManager == null)
            {
                uiManager = UIManager.Instance;
            }
            return uiManager;
        }
    }
    /// <summary>
    /// 游戏门面
    /// </summary>
    private GameFacade gameFcd;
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
    /// <summary>
    /// 关卡管理器
    /// </summary>
    private LevelManager levelMng;
    /// <summary>
    /// Reads GameFacade.Instance.LevelMng on first access and caches it, so a later swap of the
    /// facade's level manager is not seen here.
    /// </summary>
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
    /// <summary>
    ///左上角按钮
    /// </summary>
    private Button settingBtn;//设置
    private Button shopBtn;//商店
    private Button noAdBtn;//免广告
    private Button giftBtn;//活动
    private Button redeemBtn;//兑换码
    /// <summary>
    /// 顶部金币数量
    /// </summary>
    private Text coinTxt;
    private Text giftTimerTxt;

    /// <summary>
    /// Only FreeCoinTimer sets this flag to true, and nothing in this class clears it.
    /// </summary>
    [HideInInspector]
    //计时器开关
    public bool isTimer;
    [HideInInspector]
    //剩余时间
    public float hasTime;
    //目标时间
    [HideInInspector] public System.DateTime targetCoinDateTime;
    private int tempMinute;
    private int tempSecond;
    /// <summary>
    /// 底部按钮
    /// </summary>
    private Button playBtn;//开始游戏
    private Button challengeBtn;//挑战副本
    private Image challengeImg;
    private Text challengeTxt;
    private Image challengeRedPoint;
    /// <summary>
    /// Loaded from PlayerPrefs in Awake, where a missing key gives 0. Any value above 0 makes
    /// OnEnter show the challenge button.
    /// </summary>
    public int isOpenChallenge = 0;
    /// <summary>
    /// 设置面板
    /// </summary>
    private Transform settingPanel;
    /// <summary>
    /// 设置面板组件
    /// </summary>
    private Button audioBtn;
    private Button musicBtn;
    private Button settingPanelBackBtn;
    private Transform redeemPanel;//兑换码面板
    private Transform redeemWindow;
    private Transform redeemGetWindow;
    private Image redeemTip;
    private InputField redeemInput;
    private Button redeemComitBtn;
    private Button redeemCloseBtn;
    private Button redeemSureBtn;
    /// <summary>
    /// Every path must match the prefab hierarchy. If a Find returns null, the following .transform
    /// or GetComponent call throws, and every listener after that point is left unregistered.
    /// </summary>
    private void Awake()
    {
        isOpenChallenge = PlayerPrefs.GetInt("IsOpenChallenge");
        settingPanel = transform.Find("SettingPanel").transform;
        redeemPanel = transform.Find("RedeemPanel").transform;
        redeemWindow = transform.Find("RedeemPanel/Panel1").transform;
        redeemGetWindow = transform.Find("RedeemPanel/Panel2").transform;
        settingBtn = transform.Find("Top/SettingBtn").GetComponent<Button>();
        shopBtn = transform.Find("Top/SkinBtn").GetComponent<Button>();
        noAdBtn = transform.Find("Top/NoAdbtn").GetComponent<Button>();
        giftBtn = transform.Find("Top/GiftBtn").GetComponent<Button>();
        redeemBtn = transform.Find("Top/RedeemBtn").GetComponent<Button>();
        playBtn = transform.Find("PlayBtn").GetComponent<Button>();
        challengeBtn = transform.Find("ChallengeBtn").GetComponent<Button>();
        audioBtn = transform.Find("SettingPanel/AudioBtn").GetComponent<Button>();
        musicBtn = transform.Find("SettingPanel/MusicBtn").GetComponent<Button>();
        settingPanelBackBtn = transform.Find("SettingPanel/BackBtn").GetComponent<Button>();
        challengeImg = transform.Find("ChallengeBtn/Type").GetComponent<Image>();
        challengeTxt = transform.Find("ChallengeBtn/Type/Text").GetComponent<Text>();
        challengeRedPoint = transform.Find("ChallengeBtn/Redpoint").GetComponent<Image>();

        redeemTip = transform.Find("RedeemPanel/Tip").GetComponent<Image>();
        redeemInput = transform.Find("RedeemPanel/Panel1/InputField").GetComponent<InputField>();
        redeemComitBtn = transform.Find("RedeemPanel/Panel1/SubmitBtn").GetComponent<Button>();
        redeemCloseBtn = transform.Find("RedeemPanel/Panel1/CloseBtn").GetComponent<Button>();
        redeemSureBtn = transform.Find("RedeemPanel/Panel2/SureBtn").GetComponent<Button>();
        redeemComitBtn.onClick.AddListener(RedeemComitBtnClick);
        redeemCloseBtn.onClick.AddListener(RedeemCloseBtnClick);
        redeemSureBtn.onClick.AddListener(RedeemSureBtnClick);
        coinTxt = transform.Find("Top/CoinTxt").GetComponent<Text>();
        giftTimerTxt = transform.Find("Top/GiftBtn/timer").GetComponent<Text>();
        settingBtn.onClick.AddListener(SettingBtnClick);
        shopBtn.onClick.AddListener(ShopBtnClick);
        noAdBtn.onClick.AddListener(NoAdBtnClick);
        giftBtn.onClick.AddListener(GiftBtnClick);
        redeemBtn.onClick.AddListener(RedeemBtnClick);
        playBtn.onClick.AddListener(PlayBtnClick);
        challengeBtn.onClick.AddListener(ChallengeBtnClick);
        audioBtn.onClick.AddListener(AudioBtnClick);
        musicBtn.onClick.AddListener(MusicBtnClick);
        settingPanelBackBtn.onClick.AddListener(SettingBackBtnClick);
    }

    /// <summary>
    /// Runs each time the object is activated, including through the SetActive(true) calls in
    /// OnEnter and OnResume. Update is empty, so the timer text is refreshed only at those moments
    /// and does not count down each frame.
    /// </summary>
    private void OnEnable()
    {
        FreeCoinTimer();
    }

    // Use this for initialization
    void Start()
    {
        // Simulates a play-button press once, on the first frame the panel is enabled, so a level
        // starts without any input.
        PlayBtnClick();
    }
    // Update is called once per frame
    void Update()
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();
        UpdateCoins(GameFCD.coinNum);
        gameObject.SetActive(true);
        // This only turns the button on. A value of 0 leaves it in whatever state the scene or an
        // earlier call set.
        if(isOpenChallenge >0)
        {
            challengeBtn.gameObject.SetActive(true);
        }
        GiftBtnAnim();
        GameFCD.adsMng.ActiveHuTui();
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
        GameFCD.adsMng.CloseHuTui();
    }

    /// <summary>
    /// 免费金币计时器
    /// </summary>
    private void FreeCoinTimer()
    {
        // Example: with the target 125.7 seconds ahead, hasTime is 125.7, tempMinute is 2,
        // tempSecond is (int)5.7, which is 5, and the text reads "02:05".
        if (System.DateTime.Now.CompareTo(targetCoinDateTime) < 0)
        {
            isTimer = true;
            //获取时间D-值
            System.TimeSpan timeSpace = targetCoinDateTime - System.DateTime.Now;
            //获取秒数
            hasTime = (float)timeSpace.TotalSeconds;

            tempMinute = (int)(hasTime / 60);
            tempSecond = (int)(hasTime % 60);

            giftTimerTxt.text = string.Format("{0:d2}:{1:d2}", tempMinute, tempSecond);
        }
    }

    /// <summary>
    /// 免费金币按钮动画
    /// </summary>
    private void GiftBtnAnim()
    {
        RectTransform rectTran = giftBtn.GetComponent<RectTransform>();
        // Resets the button's position before each tween so the slide from x -150 to x 103 over
        // 0.5 seconds replays on every enter.
        rectTran.anchoredPosition = new Vector2(-150, -302);
        rectTran.DOAnchorPosX(103, 0.5f);
        AdsManager.Event("home_online",string.Empty,string.Empty);
    }

    /// <summary>
    /// 设置按钮按下
    /// </summary>
    private void SettingBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        settingPanel.gameObject.SetActive(true);
    }
    /// <summary>
    /// 商店按钮按下
    /// </summary>
    private void ShopBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        GameFCD.ScreenDarken();
        int i = 0;
        // The tween moves a throwaway int from 0 to 2. It works only as a 0.5-second timer, so
        // ShopPanel is pushed after ScreenDarken has started.
        DOTween.To(()=> i,x => i =x,2,0.5f).OnComplete(()=> { UIMng.PushPanel(UIPanelType.ShopPanel);});
        AdsManager.Event("home_skin",string.Empty,string.Empty);
    }
    /// <summary>
    /// 活动按钮按下
    /// </summary>
    private void GiftBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        // The gift panel is looked up by name on every click rather than cached in Awake.
        transform.Find("GiftPanel").gameObject.SetActive(true);
    }
    /// <summary>
    /// 免广告商店按钮按下
    /// </summary>
    private void NoAdBtnClick()
    {
        
    }

    private void RedeemBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        redeemInput.text = string.Empty;
        // Copies the current coin count into the redeem panel's own text each time the panel
        // opens.
        redeemPanel.Find("CoinTxt").GetComponent<Text>().text = GameFCD.coinNum.ToString();
        redeemWindow.gameObject.SetActive(true);
        redeemPanel.gameObject.SetActive(true);
        AdsManager.Event("home_exchange",string.Empty,string.Empty);
    }
    //音效按钮关开
    private void AudioBtnClick()
    {
        // A true isNormalOff means effects are muted, so OnImg shows the inverse of the flag and
        // OffImg shows the flag itself.
        GameFCD.isNormalOff = !GameFCD.isNormalOff;
        GameFCD.NormalAudioCtrl(GameFCD.isNormalOff);
        audioBtn.transform.Find("OnImg").gameObject.SetActive(!GameFCD.isNormalOff);
        audioBtn.transform.Find("OffImg").gameObject.SetActive(GameFCD.isNormalOff);

        // Copies the new state onto the play panel's own toggle. The challenge play panel is
        // updated only when the facade holds one.
        GameFCD.playPanel.UpdateAudioActive();
        if(GameFCD.chlgPlayPanel != null)
        {
            GameFCD.chlgPlayPanel.UpdateAudioActive();
        }
    }
    //音乐按钮关开
    private void MusicBtnClick()
    {
        GameFCD.isMusicOff = !GameFCD.isMusicOff;
        GameFCD.MusicAudioCtrl(GameFCD.isMusicOff);
        musicBtn.transform.Find("OnImg").gameObject.SetActive(!GameFCD.isMusicOff);
        musicBtn.transform.Find("OffImg").gameObject.SetActive(GameFCD.isMusicOff);

        GameFCD.playPanel.UpdateAudioActive();
        if (GameFCD.chlgPlayPanel != null)
        {
            GameFCD.chlgPlayPanel.UpdateAudioActive();
        }
    }
    /// <summary>
    /// Redraws both toggle icons from the facade flags. Other panels can call it after changing the
    /// flags themselves.
    /// </summary>
    public void UpdateAudioActive()
    {
        audioBtn.transform.Find("OnImg").gameObject.SetActive(!GameFCD.isNormalOff);
        audioBtn.transform.Find("OffImg").gameObject.SetActive(GameFCD.isNormalOff);
        musicBtn.transform.Find("OnImg").gameObject.SetActive(!GameFCD.isMusicOff);
        musicBtn.transform.Find("OffImg").gameObject.SetActive(GameFCD.isMusicOff);
    }

    private void SettingBackBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        settingPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 开始游戏按钮
    /// </summary>
    void PlayBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        GameFacade.Instance.isOpenRewardImg = true;
        // The end-of-levels check is skipped in test mode. Example: with totalLevelNum 50 and
        // CurrentLevel 50, the chapter panel opens and the method returns, with no level load and
        // no analytics events.
        if (!LevelMng.isTest)
        {
            if (LevelMng.CurrentLevel >= LevelMng.totalLevelNum)
            {
                GameFCD.ScreenDarken(UIPanelType.ChapterPanel,false);
                return;
            }
        }
        int i = 0;
        // SpriteDarken starts at once, while the level loads when this 0.5-second tween ends. The
        // load uses CurrentLevel minus one, so level 3 passes 2.
        DOTween.To(() => i, x => i = x, 1, 0.5f).OnComplete(() => { LevelMng.LoadLevel(LevelMng.CurrentLevel - 1); });
        GameFCD.SpriteDarken(UIPanelType.PlayPanel,false);
        AdsManager.Event("home_start",string.Empty,string.Empty);
        AdsManager.LevelStart("level"+ LevelMng.CurrentLevel.ToString());
    }
    /// <summary>
    /// 挑战副本按钮
    /// </summary>
    void ChallengeBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        // Clears the marker that SetChallengeBtnIcon sets when a new challenge level appears.
        challengeRedPoint.enabled = false;
        GameFCD.SpriteDarken(UIPanelType.ChallengePanel,false);
    }
    /// <summary>
    /// 挑战副本有新关卡触发图标
    /// </summary>
    /// <param name="challengeSprite">挑战副本图标</param>
    public void SetChallengeBtnIcon(Sprite challengeSprite,string leveltxt,bool isUpdate = false)
    {
        challengeImg.sprite = challengeSprite;
        challengeTxt.text = leveltxt;
        if(isUpdate)
        {
            challengeRedPoint.enabled = true;
        }
    }
    /// <summary>
    /// 更新左上角金币
    /// </summary>
    public void UpdateCoins(int num)
    {
        coinTxt.text = num.ToString();
    }

    private void RedeemComitBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        // An empty input skips RedeemCode and shows the empty-code tip. A non-empty input shows
        // the invalid-code tip only when RedeemCode returns false. The analytics event after this
        // block fires in every case.
        if(redeemInput.text != string.Empty)
        {
            bool isValid = GameFacade.Instance.adsMng.RedeemCode(redeemInput.text);
            if(!isValid)
            {
                GiftTipAnim("无效的兑换码");
            }
        }
        else
        {
            GiftTipAnim("兑换码不能为空");
        }
        AdsManager.Event("home_submission",string.Empty,string.Empty);
    }

    private void GiftTipAnim(string tipcontent)
    {
        // The tip is faded to alpha 0 and hidden at the end of each run, so the alpha is reset to
        // 1 and the object re-shown before each new message.
        Text tipTxt = redeemPanel.Find("Tip").GetComponent<Text>();
        tipTxt.text = tipcontent;
        tipTxt.color = new Color(1,1,1,1);
        tipTxt.gameObject.SetActive(true);
        tipTxt.DOFade(0, 1).OnComplete(() => { tipTxt.gameObject.SetActive(false); });
    }

    private void RedeemCloseBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        redeemInput.text = string.Empty;
        redeemPanel.gameObject.SetActive(false);
        AdsManager.Event("home_confirm",string.Empty,string.Empty);
    }

    private void RedeemSureBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        redeemInput.text = string.Empty;
        redeemGetWindow.gameObject.SetActive(false);
        redeemPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// A giftType of 1 shows the coin text and starts the coin coroutine. A giftType of 2 shows the
    /// hint text and adds num to hintNum. Any other value fills neither text but still opens the
    /// result window and, through the else branch, also adds num as hints.
    /// </summary>
    public void RedeemGift(int giftType,int num)
    {
        redeemInput.text = string.Empty;
        redeemWindow.gameObject.SetActive(false);
        if(giftType == 1)
        {
            Text rCoinTxt = redeemGetWindow.Find("CoinTxt").GetComponent<Text>();
            redeemGetWindow.Find("HintTxt").gameObject.SetActive(false);
            rCoinTxt.text = num.ToString();
            rCoinTxt.gameObject.SetActive(true);
        }
        if (giftType == 2)
        {
            Text rHintTxt = redeemGetWindow.Find("HintTxt").GetComponent<Text>();
            redeemGetWindow.Find("CoinTxt").gameObject.SetActive(false);
            rHintTxt.text = num.ToString();
            rHintTxt.gameObject.SetActive(true);
        }
        redeemGetWindow.gameObject.SetActive(true);
        if(giftType == 1)
        {
            StartCoroutine(RedeemCoinAnim(num));
        }
        else
        {
            GameFCD.hintNum += num;
            // Hints are saved to PlayerPrefs right away, while coins are saved only at the end of
            // RedeemCoinAnim.
            PlayerPrefs.SetInt("HINT", GameFCD.hintNum);
            PlayerPrefs.Save();
        }

    }

    /// <summary>
    /// Waits 0.5 seconds, then reveals three coin images 0.05 seconds apart. CoinImgs must
    /// therefore have at least three children. The images are not hidden again anywhere in this
    /// class.
    /// </summary>
    private IEnumerator RedeemCoinAnim(int coinnum)
    {
        yield return new WaitForSeconds(0.5f);
        GameFCD.PlayNorAudioByName("AudioClip/Coin");
        redeemGetWindow.Find("CoinImgs").GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        redeemGetWindow.Find("CoinImgs").GetChild(1).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        redeemGetWindow.Find("CoinImgs").GetChild(2).gameObject.SetActive(true);
        // The total is read from GameFacade after the delays, so it includes any coin change made
        // while the animation ran. Example: 120 coins plus a 50-coin gift gives 170, which is
        // pushed to the redeem text, the facade, and the pass panel before SaveCoinData.
        int tempCoin = GameFacade.Instance.coinNum + coinnum;
        redeemPanel.Find("CoinTxt").GetComponent<Text>().text = tempCoin.ToString();
        GameFCD.UpdateCoins(tempCoin);
        GameFCD.passPanel.UpdateCoins(tempCoin);
        GameFCD.SaveCoinData();
    }
}

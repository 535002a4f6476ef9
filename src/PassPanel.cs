/*
 * Runs the level-complete screen. PassLevel destroys the finished level object and awards one to
 * three stars from the ink value. It keeps the best star count per level and shows the next-level
 * button after a delay. It may also fly in a reward card, paid for with a rewarded ad or 30 coins,
 * which either opens the luck panel or grants 80 coins. OnEnter calls Init to hide stars and the
 * card, and PassLevel then reveals them. Replay and Next fade the screen and use a 0.5 s tween as
 * a timer before loading the level.
 */
using System;

using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;

using DG.Tweening;

using Newtonsoft.Json;



public class PassPanel : BasePanel

{

    //panel component

    //save and share

    [HideInInspector]

    public Button videoBtn;

    

    //star

    private Image star1;

    private Image star2;

    private Image star3;



    //integration and Coins

    private Text levelTxt;

    //banner

    private Text passWordTxt;

    [HideInInspector]

    public Text topCoinTxt;

    private Text coinTxt;



    private Image coinRewardDouble;

    //panel change component

    private Button backBtn;

    private Button replayBtn;

    private Button nextBtn;



    private Transform videoCoin;

    private Transform videoRewardCircle;

    private Transform videoRewardBox;



    private UIManager uiManager;

    /// <summary>
    /// Lazy accessor: UIManager.Instance is read on first use and cached, and is only re-read while
    /// the field is still null.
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



    private LevelManager levelMng;

    public LevelManager LevelMng

    {

        get

        {

            if (levelMng == null)

            {

                // Pulls the level manager from GameFacade.Instance directly rather than through
                // the cached gameFcd field.
                levelMng = GameFacade.Instance.LevelMng;

            }



            return levelMng;

        }

    }

    public GameObject videoImg;

    public GameObject coinImg;

    public GameObject tipWindow;



    [HideInInspector]

    public Transform luckPanel;//幸运转盘

    //广告奖励信息

    [HideInInspector]

    public bool isRewardDouble;

    [HideInInspector]

    public bool isReward;

    //0 箱子 1金币 2云朵

    [HideInInspector]

    public int RewardType;

    [HideInInspector]

    public int hasStarNum;

    /// <summary>
    /// Set by ActiveVideoBtn to 0, 1 or 2 and read by VideoBtnMethod: 0 and 1 open the luck panel,
    /// 2 grants 80 coins.
    /// </summary>
    private int videoRewardType;

    void Awake()

    {

        tipWindow = transform.Find("TipWindow").gameObject;

        luckPanel = transform.Find("LuckPanel").transform;

        //back btn

        backBtn = transform.Find("Top/BackBtn").GetComponent<Button>();

        replayBtn = transform.Find("Top/ReplayBtn").GetComponent<Button>();

        nextBtn = transform.Find("Bg/NextBtn").GetComponent<Button>();

        videoBtn = transform.Find("Bg/VideoBtn").GetComponent<Button>();



        //star

        star1 = transform.Find("Bg/Star1/on").GetComponent<Image>();

        star2 = transform.Find("Bg/Star2/on").GetComponent<Image>();

        star3 = transform.Find("Bg/Star3/on").GetComponent<Image>();



        //integration and Coins

        levelTxt = transform.Find("Bg/levelTxt").GetComponent<Text>();

        //banner

        passWordTxt = transform.Find("Bg/Word").GetComponent<Text>();

        topCoinTxt = transform.Find("Top/CoinTxt").GetComponent<Text>();

        coinTxt = transform.Find("Bg/CoinTxt").GetComponent<Text>();



        //信纸双倍奖励标签

        coinRewardDouble = transform.Find("Bg/CoinTxt/RewardImg").GetComponent<Image>();



        videoCoin = videoBtn.transform.Find("CoinImg").transform;

        videoRewardBox = videoBtn.transform.Find("RewardBox").transform;

        videoRewardCircle = videoBtn.transform.Find("RewardCircle").transform;



        backBtn.onClick.AddListener(BackBtnClick);

        replayBtn.onClick.AddListener(ReplayBtnClick);

        nextBtn.onClick.AddListener(NextBtnClick);



        videoBtn.onClick.AddListener(VideoBtnClick);

        Debug.Log("set button type");

        // Picks the card's price icon once config data is ready: the video icon when ads are on
        // and there is no week pack, otherwise the coin icon.
        TJCfg.WaitForData(() =>

        {

            if (TJCfg.adOpen && !GameAddSet.instance.GetIsWeekPack())

            {

                videoImg.SetActive(true);

                coinImg.SetActive(false);

            }

            else

            {

                videoImg.SetActive(false);

                coinImg.SetActive(true);

            }

        });

    }

    // Use this for initialization

    void Start()

    {



    }





    public override void OnEnter()

    {

        base.OnEnter();

        // Init runs before the panel is shown, so stars and the reward card start hidden until
        // PassLevel reveals them.
        Init();

        GameFCD.adsMng.ActiveHuTui();

        gameObject.SetActive(true);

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



    void BackBtnClick()

    {

        GameFCD.PlayNorAudioByName("AudioClip/Button");

        GameFCD.levelsPanel.isChapterLoad = false;

        GameFCD.ScreenDarken(UIPanelType.LevelsPanel);

    }



    //重玩

    void ReplayBtnClick()

    {

        GameFCD.PlayNorAudioByName("AudioClip/Button");

        GameFacade.Instance.isOpenRewardImg = true;

        // The tween on the local int only serves as a 0.5 s timer, so the level reloads while the
        // screen fade is under way.
        int a = 0;

        DOTween.To(() => a, x => a = x, 1, 0.5f)

            .OnComplete(() =>

            {

                LevelMng.LoadLevel(LevelMng.CurrentLevel - 1);

            });

        GameFCD.ScreenDarken(UIPanelType.PlayPanel);

        // Reported immediately, before the delayed reload runs.
        AdsManager.LevelStart("level" + LevelMng.CurrentLevel.ToString());

        GameFCD.adsMng.ShowInsert();


    }



    //下一关
    void NextBtnClick()

    {

        GameFCD.PlayNorAudioByName("AudioClip/Button");

        GameFacade.Instance.isOpenRewardImg = true;

        // Progression gate: if "StarOfLevel_19" is 0, the current level is at least 10 and
        // "DDUnlock" is 0, only the unlock hint is shown and nothing else happens.
        if(PlayerPrefs.GetInt("StarOfLevel_19")==0&&LevelMng.CurrentLevel>=10&&PlayerPrefs.GetInt("DDUnlock",0)==0)
        {
            LevelManager.Instance.ShowLevelUnlockHint();
            return;
        }

        // At or past the last level it opens the chapter panel; this return also skips the
        // settlement_next event below.
        if (LevelMng.CurrentLevel >= LevelMng.totalLevelNum)

        {

            GameFCD.ScreenDarken(UIPanelType.ChapterPanel);

            return;

        }

        else

        {

            GameFCD.playPanel.gameTimes = 1;

            int a = 0;

            DOTween.To(() => a, x => a = x, 1, 0.5f)

                .OnComplete(() =>

                {

                    // NextLevel runs before LevelStart inside the callback, so the analytics call
                    // reports the new level number.
                    LevelMng.NextLevel();

                    AdsManager.LevelStart("level" + LevelMng.CurrentLevel.ToString());

                });

            GameFCD.ScreenDarken(UIPanelType.PlayPanel);

        }

        AdsManager.Event("settlement_next", string.Empty, string.Empty);


    }



    /// <summary>
    /// Pays for the reward in one of three ways: a rewarded ad when ads are on, 30 coins (deducted,
    /// saved and shown before the reward), or the tip window when coins are short. The analytics
    /// event is sent on every path, even when no reward follows.
    /// </summary>
    void VideoBtnClick()

    {

        //视频广告按钮

        if (TJCfg.adOpen) {
            GameFCD.adsMng.ShowIncent(VideoBtnCallBackIncent);
        } else if (GameFCD.coinNum >= 30) {
            GameFCD.coinNum -= 30;
            GameFCD.SaveCoinData();
            UpdateCoins(GameFCD.coinNum);
            VideoBtnMethod();
        } else {
            tipWindow.GetComponent<TipWindow>().ShowWindow();
        }
        AdsManager.Event("settlement_turntable", string.Empty, string.Empty);

    }



    void VideoBtnMethod()

    {
        videoBtn.gameObject.SetActive(false);
        // The card is hidden first, so it cannot be claimed twice. For type 2 with 120 coins, the
        // counter animates from 120 to 200 over 1 s, while UpdateCoins(200) and the save happen at
        // once.
        if (videoRewardType == 0 || videoRewardType == 1)

        {
            luckPanel.gameObject.SetActive(true);

        }

        else//云朵

        {

            int coin = GameFCD.coinNum + 80;

            int tempCoin = GameFCD.coinNum;

            DOTween.To(() => tempCoin, x => tempCoin = x, coin, 1f)

            .OnUpdate(() =>

            {

                topCoinTxt.text = tempCoin.ToString();

            })

            .OnComplete(() => { topCoinTxt.text = coin.ToString(); });

            GameFCD.PlayNorAudioByName("AudioClip/Coin");

            GameFCD.UpdateCoins(coin);

            GameFCD.SaveCoinData();

        }



    }

    /// <summary>
    /// On a failed ad only a toast appears; the card stays visible because VideoBtnMethod, which
    /// hides it, is not called.
    /// </summary>
    void VideoBtnCallBackIncent(bool result) {
        if (result) {
            VideoBtnMethod();
        } else {
            TJSDKBase.Instance.ShowToast("暂无广告");
        }
    }

    #region 进入通关界面后需要同时运行的方法

    /// <summary>
    /// Only refreshes the top label; the coin total itself lives on GameFCD.
    /// </summary>
    public void UpdateCoins(int num)

    {

        topCoinTxt.text = num.ToString();

    }



    //有无墨水的条件下

    public void PassLevel(float hasInk)

    {

        //隐藏画花部分

        if (LevelMng.currentLevelObj != null)

        {

            // Destroyed at once rather than at frame end, so the level object is gone before the
            // stars animate.
            DestroyImmediate(LevelMng.currentLevelObj);

        }



        levelTxt.text = "关卡 " + LevelMng.CurrentLevel.ToString();
        nextBtn.gameObject.SetActive(false);
        indexx++;



        

        ActiveVideoBtn();

        int starNum = 0;

        // More remaining ink earns more stars: 35 or less gives 1, up to 65 gives 2, above that
        // gives 3 (50 → 2 stars, 65.5 → 3 stars).
        if (hasInk <= 35)

        {

            StarActive(true,false,false);

            starNum = 1;

        }

        else if (hasInk <= 65)

        {

            StarActive(true,true,false);

            starNum = 2;

            

        }

        else

        {

            StarActive(true,true,true);
            starNum = 3;

            

        }

        // The button appears after 1.5 s. SavePassData runs before GamePass, so it reads
        // CurrentLevel as it is before GamePass is called.
        StartCoroutine(NextBtnActive());

        SavePassData(starNum);

        LevelMng.GamePass();

        AdsManager.LevelFinish("level" + LevelMng.CurrentLevel.ToString());

        GameFCD.adsMng.ShowInsert();

    }

    int indexx = 0;

    /// <summary>
    /// All three stars start at 1.2 scale and shrink over 0.2 s each. Each next star is activated
    /// only in the previous tween's OnComplete, so they pop in sequence. The first star's sound
    /// always plays, later sounds only for earned stars.
    /// </summary>
    void StarActive(bool s1, bool s2,bool s3)

    {
        star1.transform.localScale = Vector3.one * 1.2f;
        star2.transform.localScale = Vector3.one * 1.2f;
        star3.transform.localScale = Vector3.one * 1.2f;

        star1.gameObject.SetActive(s1);
        GameFCD.PlayNorAudioByName("AudioClip/Star");


        star1.transform.DOScale(1, 0.2f).OnComplete(() =>
        {
            star2.gameObject.SetActive(s2);
            if (s2)
            {
                GameFCD.PlayNorAudioByName("AudioClip/Star");
            }
            star2.transform.DOScale(1, 0.2f).OnComplete(() =>
            {
                star3.gameObject.SetActive(s3);
                if (s3)
                {
                    GameFCD.PlayNorAudioByName("AudioClip/Star");
                }
                star3.transform.DOScale(1, 0.2f);
            });
        });



        if (isRewardDouble)

            coinRewardDouble.enabled = true;

        else

            coinRewardDouble.enabled = false;

    }
    //完成画花后出现下一关按钮
    IEnumerator NextBtnActive()

    {

        yield return new WaitForSeconds(1.5f);
        // Starts from zero scale so the button grows in over 0.5 s.
        nextBtn.transform.localScale = Vector3.zero;
        nextBtn.gameObject.SetActive(true);

        nextBtn.transform.DOScale(1, 0.5f);

    }



    /// <summary>
    /// Adds the coins to coinNum at once, waits 1.5 s, then animates the label. UpdateCoins and the
    /// save happen only after the wait.
    /// </summary>
    IEnumerator CoinAnim(int coin)

    {

        int currentCoin = GameFCD.coinNum;

        GameFCD.coinNum = GameFCD.coinNum+coin;

        int tempCoin = currentCoin;
        yield return new WaitForSeconds(1.5f);
        GameFCD.PlayNorAudioByName("AudioClip/Coin");

        DOTween.To(() => tempCoin, x => tempCoin = x, currentCoin+coin, 1f)
        .OnUpdate(() =>
        {
            topCoinTxt.text = tempCoin.ToString();
        })
        .OnComplete(() => { topCoinTxt.text = (currentCoin+coin).ToString(); });



        GameFCD.UpdateCoins(currentCoin + coin);

        GameFCD.SaveCoinData();

    }



    void ActiveVideoBtn()

    {

        //不是100%拿

        //get video btn 

        int rate = UnityEngine.Random.Range(0, 2);
        Debug.Log("rate + " + rate + " " + isReward);
        if (rate == 0 || isReward)

        {

            int btnContent=-1;

            // Gives 0..2 when ads are on and there is no week pack, otherwise 0..1, so type 2 (80
            // coins) is only offered in the ad case. A pending isReward overrides the roll with
            // RewardType.
            if(TJCfg.adOpen&&!GameAddSet.instance.GetIsWeekPack())

                btnContent = UnityEngine.Random.Range(0, 3);
            else
                btnContent = UnityEngine.Random.Range(0, 2);

            Debug.Log(TJCfg.adOpen+"  "+btnContent);

            if (isReward)

                btnContent = RewardType;



            // By the code, 0 shows the circle icon, 1 the box icon and 2 the coin icon. The icon
            // hints which reward VideoBtnMethod will give.
            if (btnContent == 0)

            {

                RewardActive(false, false, true);

            }

            if (btnContent == 1)

            {

                RewardActive(false, true, false);

            }

            if (btnContent == 2)

            {

                RewardActive(true, false, false);

            }

            videoRewardType = btnContent;

            // The card flies in from 6x scale and stays non-interactable until the 0.5 s shrink
            // ends. Its Animation is then enabled, so it cannot be clicked mid-flight.
            videoBtn.transform.localScale = Vector3.one*6;

            videoBtn.interactable = false;

            videoBtn.gameObject.SetActive(true);

            GameFCD.PlayOthAudioByName("AudioClip/CardComeIn");

            videoBtn.transform.DOScale(1, 0.5f).OnComplete(() =>

             {

                 GameFCD.PlayOthAudioByName("AudioClip/CardStamp");

                 videoBtn.interactable = true;

                 videoBtn.GetComponent<Animation>().enabled = true;

             }

                 );



        }

        else

        {

            videoBtn.gameObject.SetActive(false);

        }

    }



    void RewardActive(bool showCoin, bool showBox, bool showCircle)

    {



        videoCoin.gameObject.SetActive(showCoin);

        videoRewardBox.gameObject.SetActive(showBox);

        videoRewardCircle.gameObject.SetActive(showCircle);

    }



    #endregion



    #region 激活动画效果-静态函数

    void Init()

    {

        UpdateCoins(GameFCD.coinNum);





        videoCoin.gameObject.SetActive(false);

        videoRewardBox.gameObject.SetActive(false);

        videoRewardCircle.gameObject.SetActive(false);

        videoBtn.gameObject.SetActive(false);

        star1.gameObject.SetActive(false);

        star2.gameObject.SetActive(false);

        star3.gameObject.SetActive(false);

        coinTxt.gameObject.SetActive(false);



        // Stopping and disabling the card's Animation keeps a loop from an earlier pass from
        // playing before ActiveVideoBtn re-enables it.
        videoBtn.GetComponent<Animation>().Stop();

        videoBtn.GetComponent<Animation>().enabled = false;



    }

    #endregion

    /// <summary>
    /// Maps a level to a chapter of 10 and a slot in it. Level 23 → chapter 3, slot 2. Level 20 →
    /// chapter 2, slot 9. The chapter array is written in place, and the save happens only when the
    /// new star count beats the stored one, so a worse replay keeps the best score.
    /// </summary>
    void SavePassData(int starNum)
    {
        int chapterID = 1;
        int levelID = LevelMng.CurrentLevel;
        int savePos = levelID % 10 == 0?9:levelID % 10-1;
        if(levelID%10>0)
        {
            chapterID = levelID / 10 +1;
        }
        else
        {
            chapterID =levelID/10;
        }
        int[] currentChapterDatas = LevelMng.chapterDatasResult[chapterID];
        if(currentChapterDatas[savePos]<starNum)
        {
            currentChapterDatas[savePos] = starNum;
            LevelMng.SavePassLevelData(chapterID);

        }

    }
}

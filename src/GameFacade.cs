/*
 * Central singleton for the game scene. In Awake it gathers the level, audio and ads components
 * from its own GameObject, scales the canvas and orthographic camera to the device aspect ratio,
 * loads coin and hint counts from PlayerPrefs, caches every UI panel from UIManager, hides them
 * all and shows MainPanel. Other scripts then reach panels, audio, coins and screen transitions
 * through GameFacade.Instance. Coin changes are pushed to each panel by UpdateCoins and saved
 * separately by SaveCoinData or GetCoin. Update handles the Escape key and ends the timed
 * double-reward window.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

using Random = UnityEngine.Random;

public class GameFacade : MonoBehaviour
{

    /// <summary>
    /// Set in Awake with no duplicate check, so it holds the most recently awakened GameFacade.
    /// </summary>
    private static GameFacade instance;
    [HideInInspector]
    public int coinNum = 100;
    #region UI屏幕遮罩
    /// <summary>
    /// Full-screen image whose alpha is tweened for fade transitions; it is moved to the last
    /// sibling in Awake so it draws over the other children of its parent.
    /// </summary>
    public Image screenMask;
    /// <summary>
    /// Enabled for the length of a transition so the panels underneath cannot take input, and
    /// disabled when the last tween finishes.
    /// </summary>
    public Image screenButtonMask;
    public GameObject spriteMask;
    #endregion

    #region UIManager
    UIManager uiManager;
    public static GameFacade Instance
    {
        get
        {
            return instance;
        }
    }
    public UIManager UIMng
    {

        get
        {
            // Resolved lazily on first access, because UIManager.Instance may not exist when this
            // component is created.
            if (uiManager == null)
            {
                uiManager = UIManager.Instance;
            }
            return uiManager;
        }
    }

    #endregion

    #region 适配
    public Canvas canvas;
    public Camera mainCamera;
    [HideInInspector]
    public Vector2 ScreenSize;
    #endregion

    #region AudioManager
    [HideInInspector]
    public AudioManager audioMng;
    private AudioSource musicAudio;
    private AudioSource normalAudio;
    private AudioSource otherAudio;
    [HideInInspector]
    public bool isMusicOff = false;
    [HideInInspector]
    public bool isNormalOff = false;
    #endregion

    #region LevelManager
    [HideInInspector]
    public LevelManager LevelMng;
    #endregion

    #region AdsManager
    [HideInInspector]
    public AdsManager adsMng;
    #endregion

    #region Panel
    [HideInInspector]
    public LevelsPanel levelsPanel;
    [HideInInspector]
    public ChapterPanel chapterPanel;
    [HideInInspector]
    public ShopPanel shopPanel;
    [HideInInspector]
    public MainPanel mainPanel;
    [HideInInspector]
    public PlayPanel playPanel;
    [HideInInspector]
    public PassPanel passPanel;
    [HideInInspector]
    public ChallengePanel challengePanel;
    [HideInInspector]
    public ChlgPlayPanel chlgPlayPanel;
    #endregion

    #region HINT
    [HideInInspector]
    public int hintNum;
    #endregion
    
    #region 双倍奖励时间
    bool isActiveRewardTime = false;
    DateTime EndDoubleRewardTime;
    [HideInInspector]
    public bool isOpenRewardImg = false;
    #endregion

    #region 暂时不知
    /// <summary>
    /// 是否是评测包
    /// </summary>
    [Tooltip("是否是评测包")]
    public bool isTestPackage = false;
    #endregion
    

    private void Awake()
    {
        // Assigned first so scripts that run later in this frame can already reach
        // GameFacade.Instance.
        instance = this;

        LevelMng = transform.GetComponent<LevelManager>();

        audioMng = transform.GetComponent<AudioManager>();

        adsMng = transform.GetComponent<AdsManager>();

        // These reads need audioMng, so the AudioManager component must sit on the same
        // GameObject.
        musicAudio = audioMng.bgAudio;
        normalAudio = audioMng.normalAudio;
        otherAudio = audioMng.otherAudio;
        #region 适配
        // For a 1080x2340 screen, screenRatio is 2.1667 and 2.1667 / 1.7778 = 1.21875, so the
        // reference height is 1920 * 1.21875 = 2340. The canvas reference width stays 1080 and its
        // height follows the device aspect.
        float screenRatio = Screen.height * 1.0f / Screen.width;
        float cafRefWidth = 1920 * (screenRatio / (1920 * 1.0f / 1080));
        canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1080, cafRefWidth);

        float wideRatio = Screen.width * 1.0f / Screen.height;
        float cameraSize = mainCamera.GetComponent<Camera>().orthographicSize;
        // At 9:16 the factor is 1. On 1080x2340, wideRatio is 0.4615 and 0.5625 / 0.4615 =
        // 1.21875, so a size of 5 becomes about 6.09 and the visible width matches a 9:16 layout.
        float newsize = cameraSize * (9f / 16f / wideRatio);
        mainCamera.GetComponent<Camera>().orthographicSize = newsize;
        // Half-width and half-height of the visible area in world units, taken after the camera
        // size has been adjusted.
        ScreenSize = new Vector2(mainCamera.orthographicSize * wideRatio, mainCamera.orthographicSize);
        #endregion

        #region 金币
        if (PlayerPrefs.HasKey("currentCoinNum"))
        {
            coinNum = PlayerPrefs.GetInt("currentCoinNum");
        }
        else
        {
            PlayerPrefs.SetInt("currentCoinNum", 0);
            coinNum = 0;
        }
        // The test-package flag replaces the stored balance in memory only; nothing is written
        // back here.
        if (isTestPackage)
        {
            coinNum = 99999;
        }
        #endregion

        #region HINT
        if (PlayerPrefs.HasKey("HINT"))
        {
            hintNum = PlayerPrefs.GetInt("HINT");
        }
        else
        {
            hintNum = 0;
        }
        #endregion

        #region ADS
        // The panels must be cached before UpdateCoins runs below, because it calls UpdateCoins on
        // several of these panels.
        levelsPanel = (LevelsPanel)UIManager.Instance.GetPanel(UIPanelType.LevelsPanel);
        chapterPanel = (ChapterPanel)UIManager.Instance.GetPanel(UIPanelType.ChapterPanel);
        shopPanel = (ShopPanel)UIManager.Instance.GetPanel(UIPanelType.ShopPanel);
        mainPanel = (MainPanel)UIManager.Instance.GetPanel(UIPanelType.MainPanel);
        playPanel = (PlayPanel)UIManager.Instance.GetPanel(UIPanelType.PlayPanel);
        passPanel = (PassPanel)UIManager.Instance.GetPanel(UIPanelType.PassPanel);
        challengePanel = (ChallengePanel)UIManager.Instance.GetPanel(UIPanelType.ChallengePanel);
        chlgPlayPanel = (ChlgPlayPanel)UIManager.Instance.GetPanel(UIPanelType.ChlgPlayPanel);
        #endregion

        #region 遮罩
        screenMask.transform.SetAsLastSibling();
        screenButtonMask.transform.SetAsLastSibling();
        #endregion

        UpdateCoins(coinNum);
        // UpdateCoins does not refresh the pass panel, so that panel is updated on its own here.
        passPanel.UpdateCoins(coinNum);
        // All panels are hidden so that after the push only MainPanel is active.
        UIMng.panelDict[UIPanelType.LevelsPanel].gameObject.SetActive(false);
        UIMng.panelDict[UIPanelType.ChapterPanel].gameObject.SetActive(false);
        UIMng.panelDict[UIPanelType.ShopPanel].gameObject.SetActive(false);
        UIMng.panelDict[UIPanelType.MainPanel].gameObject.SetActive(false);
        UIMng.panelDict[UIPanelType.PlayPanel].gameObject.SetActive(false);
        UIMng.panelDict[UIPanelType.PassPanel].gameObject.SetActive(false);
        UIMng.panelDict[UIPanelType.ChallengePanel].gameObject.SetActive(false);
        UIMng.panelDict[UIPanelType.ChlgPlayPanel].gameObject.SetActive(false);

        UIMng.PushPanel(UIPanelType.MainPanel);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Back or Escape quits through the SDK unless the ads manager is set to the baidu
            // comment type.
            if (adsMng.commentType != CommentType.baidu)
                TJSDKBase.Instance.QuitGame();
        }
        #region 双倍奖励
        if (isActiveRewardTime)
        {
            // The window ends on the first frame at or after EndDoubleRewardTime. This is
            // wall-clock time, so it keeps counting while the game is paused.
            if (System.DateTime.Now.CompareTo(EndDoubleRewardTime) >= 0)
            {
                isActiveRewardTime = false;
                passPanel.isRewardDouble = false;
            }
        }
        #endregion

    }

    /// <summary>
    /// UI屏幕过渡动画
    /// </summary>
    /// <param name="panelType"></param>
    /// <param name="isHome"></param>
    #region UI屏幕过渡动画
    /// <summary>
    /// 摄像机动画
    /// </summary>
    /// <param name="starpos"></param>
    /// <param name="endpos"></param>
    /// <param name="time"></param>
    public void CameraAnim(Vector2 starpos, Vector2 endpos, float time)
    {

        // The camera jumps to starpos and then tweens to endpos over the given time in seconds.
        mainCamera.transform.position = starpos;
        mainCamera.transform.DOMove(endpos, time);
    }

    /// <summary>
    /// Fades the mask to black over 0.5 s. At full black it pops the current panel and pushes
    /// panelType, then fades back out over 0.5 s. The input-blocking mask stays on until the
    /// fade-out completes.
    /// </summary>
    public void ScreenDarken(UIPanelType panelType, bool isHome = false)
    {
        screenButtonMask.enabled = true;
        screenMask.DOFade(1, 0.5f).OnComplete(() =>
        {
            UIMng.PopPanel();
            screenMask.DOFade(0, 0.5f).OnComplete(() => { screenButtonMask.enabled = false; });
            if (isHome)
            {
                // With isHome, the stack is cleared after the pop and before the push.
                UIMng.panelStack.Clear();
            }
            UIMng.PushPanel(panelType);

        });
    }

    /// <summary>
    /// Same fade in and fade out as the panel version, but no panel changes; it only gives a
    /// darkening effect.
    /// </summary>
    public void ScreenDarken()
    {
        screenButtonMask.enabled = true;
        screenMask.DOFade(1, 0.5f).OnComplete(() =>
        {
            screenMask.DOFade(0, 0.5f).OnComplete(() => { screenButtonMask.enabled = false; });
        });
    }

    /// <summary>
    /// Starts like ScreenDarken, but at full black the dark mask is made transparent at once. The
    /// sprite mask then scales from 0.05 to 4 over 0.5 s to reveal the new panel.
    /// </summary>
    public void SpriteDarken(UIPanelType panelType, bool isHome = false)
    {
        Debug.Log("***********");
        screenButtonMask.enabled = true;
        screenMask.DOFade(1, 0.5f).OnComplete(() =>
        {
            
            Debug.Log("***********");
            UIMng.PopPanel();
            spriteMask.transform.localScale = Vector3.one * 0.05f;
            spriteMask.SetActive(true);
            screenMask.color = new Color(0, 0, 0, 0);
            spriteMask.transform.DOScale(4, 0.5f).OnComplete(() =>
            {
                screenButtonMask.enabled = false;
                spriteMask.SetActive(false);
            });
            if (isHome)
            {
                UIMng.panelStack.Clear();
            }
            Debug.Log("***********");
            UIMng.PushPanel(panelType);
            Debug.Log("***********");

        });

    }
    #endregion

    /// <summary>
    /// 更新墨水信息
    /// </summary>
    /// <param name="usedInk"></param>
    #region 更新墨水信息
    public void UpdateInk(float usedInk)
    {
        // Ink is tracked by the play panel; these two methods only forward to it.
        playPanel.UpdateInk(usedInk);
    }
    public int GetInk()
    {
        return playPanel.GetInk();
    }
    #endregion

    /// <summary>
    /// 更新金币信息
    /// </summary>
    /// <param name="num"></param>
    #region 更新金币信息
    public void UpdateCoins(int num)
    {
        coinNum = num;
        levelsPanel.UpdateCoins(num);
        chapterPanel.UpdateCoins(num);
        shopPanel.UpdateCoins(num);
        mainPanel.UpdateCoins(num);
        playPanel.UpdateCoins(num);
    }

    /// <summary>
    /// 保存金币数据
    /// </summary>
    public void SaveCoinData()
    {
        PlayerPrefs.SetInt("currentCoinNum", coinNum);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 获得金币
    /// </summary>
    /// <param name="addCoin"></param>
    public void GetCoin(int addCoin)
    {
        coinNum += addCoin;
        PlayerPrefs.SetInt("currentCoinNum", coinNum);
        PlayerPrefs.Save();
    }
    #endregion

    /// <summary>
    /// 调音模块
    /// </summary>
    /// <param name="active"></param>
    #region 调音模块
    public void MusicAudioCtrl(bool active)
    {
        if (active)
        {
            audioMng.StopBGM();
        }
        else
        {
            audioMng.PlayBGM();
        }
    }

    /// <summary>
    /// A true argument mutes both the normal and other effect sources; null sources are skipped.
    /// </summary>
    public void NormalAudioCtrl(bool active)
    {
        if (normalAudio != null)
        {
            normalAudio.mute = active;
        }
        if (otherAudio != null)
        {
            otherAudio.mute = active;
        }
    }
    #endregion

    /// <summary>
    /// 双倍奖励时间
    /// </summary>
    #region 双倍奖励时间
    public void DoubleRewardTimeCtrl()
    {

        passPanel.isRewardDouble = true;
        EndDoubleRewardTime = System.DateTime.Now.AddMinutes(30);
        isActiveRewardTime = true;
    }
    #endregion

    /// <summary>
    /// 音频播放模块
    /// </summary>
    public void PlayBGM()
    {
        audioMng.PlayBGM();
    }

    public void StopBGM()
    {
        audioMng.StopBGM();
    }

    public void PlayNorAudioByName(string clip_name)
    {
        audioMng.PlayNorAudioByName(clip_name);
    }

    public void PlayOthAudioByName(string clip_name)
    {
        audioMng.PlayOthAudioByName(clip_name);
    }

    /// <summary>
    /// Each call makes its own temporary GameObject, so calls can overlap. The object is destroyed
    /// once the clip's length has elapsed. The clip is loaded from Resources by path.
    /// </summary>
    public void PlayRepeatAudioByName(string clip_name)
    {
        AudioSource audio = new GameObject("REPEATAUDIO").AddComponent<AudioSource>();
        audio.clip=UnityEngine.Resources.Load<AudioClip>(clip_name);
        audio.Play();
        Destroy(audio.gameObject, audio.clip.length);
    }

    /// <summary>
    /// mainpanel领取特殊奖励
    /// </summary>
    /// <param name="giftType"></param>
    /// <param name="num"></param>
    public void RedeemGift(int giftType, int num)
    {
        mainPanel.RedeemGift(giftType, num);
    }

    /// <summary>
    /// 调用ChlgPlayPanel的坠落动画
    /// </summary>
    /// <param name="coinNum"></param>
    public void FalldownCoinEffect(int coinNum)
    {
        this.coinNum += coinNum;
        SaveCoinData();
        chlgPlayPanel.FalldownCoinEffect(coinNum);
        
    }
}

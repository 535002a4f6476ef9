/*
 * Drives the challenge-selection screen: Awake finds the back button, the coin label and five
 * challenge buttons by hierarchy path and wires their click handlers, and OnEnter refreshes the
 * coins, labels and button states each time the panel is shown. Each challenge button plays a
 * click sound, records the chosen type on the shared play panel, starts a transition to
 * ChlgPlayPanel and, after a half-second tween, asks the level manager to load that challenge's
 * current level. The back button returns to MainPanel and destroys any loaded level object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class ChallengePanel : BasePanel
{
    UIManager uiManager;
    /// <summary>
    /// Resolves UIManager.Instance on first read and caches it; while the singleton is still null
    /// the lookup repeats on every read.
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


    GameFacade gameFcd;
    /// <summary>
    /// Same lazy caching as UIMng, for the GameFacade singleton.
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

    LevelManager levelMng;
    /// <summary>
    /// Reaches the level manager through GameFacade.Instance directly rather than through the
    /// cached gameFcd field.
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

    Button backBtn;
    Text coinTxt;
    [HideInInspector]
    public Button falldownBtn, hitheadBtn, wormholeBtn, mazeBtn, ghostBtn;
    Text falldownTxt, hitheadTxt, wormholeTxt, mazeTxt, ghostTxt;

    Transform content;

    /// <summary>
    /// Camera positions for the fall-down challenge, one per level; FalldownBtnClick indexes it
    /// with the 1-based ChallengeCurLevel1 minus one, so level 1 uses the first entry and the six
    /// entries line up with the "/6" shown in Init.
    /// </summary>
    internal Vector3[] falldownCamPos = new Vector3[] { new Vector3(0,-57,-20), new Vector3(0, -105, -20),
        new Vector3(0, -77.5f, -20), new Vector3(0, -67.729f, -20), new Vector3(0, -69.11f, -20), new Vector3(0, -54.5f, -20)};


    private void Awake()
    {
        backBtn = transform.Find("Top/BackBtn").GetComponent<Button>();
        coinTxt = transform.Find("Top/CoinTxt").GetComponent<Text>();
        content = transform.Find("Rect/Content").transform;

        // The five challenge buttons are taken by child order under ChallengeBtns, so reordering
        // those children in the prefab changes which handler each button gets.
        falldownBtn = content.Find("ThemeRect/ChallengeBtns").GetChild(0).GetComponent<Button>();
        hitheadBtn = content.Find("ThemeRect/ChallengeBtns").GetChild(1).GetComponent<Button>();
        wormholeBtn = content.Find("ThemeRect/ChallengeBtns").GetChild(2).GetComponent<Button>();
        mazeBtn = content.Find("ThemeRect/ChallengeBtns").GetChild(3).GetComponent<Button>();
        ghostBtn = content.Find("ThemeRect/ChallengeBtns").GetChild(4).GetComponent<Button>();

        // Each button's progress or score label is a child named LevelTxt.
        falldownTxt = falldownBtn.transform.Find("LevelTxt").GetComponent<Text>();
        hitheadTxt = hitheadBtn.transform.Find("LevelTxt").GetComponent<Text>();
        wormholeTxt = wormholeBtn.transform.Find("LevelTxt").GetComponent<Text>();
        mazeTxt = mazeBtn.transform.Find("LevelTxt").GetComponent<Text>();
        ghostTxt = ghostBtn.transform.Find("LevelTxt").GetComponent<Text>();

        backBtn.onClick.AddListener(BackBtnClick);
        falldownBtn.onClick.AddListener(FalldownBtnClick);
        hitheadBtn.onClick.AddListener(HitHeadBtnClick);
        wormholeBtn.onClick.AddListener(WormholeBtnClick);
        mazeBtn.onClick.AddListener(MazeBtnClick);
        ghostBtn.onClick.AddListener(GhostBtnClick);
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Coins are refreshed on every entry, then Init re-reads progress so labels and button
        // states match the latest values.
        UpdateCoins(GameFCD.coinNum);
        this.gameObject.SetActive(true);

        Init();
    }

    /// <summary>
    /// Pause and resume only forward to the base class; unlike OnExit they leave the panel's active
    /// state unchanged.
    /// </summary>
    public override void OnPause()
    {
        base.OnPause();
    }

    public override void OnResume()
    {
        base.OnResume();
    }

    public override void OnExit()
    {
        base.OnExit();

        this.gameObject.SetActive(false);
    }

    public void UpdateCoins(int num)
    {
        coinTxt.text = num.ToString();
    }

    void BackBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        GameFacade.Instance.ScreenDarken(UIPanelType.MainPanel, true);

        // The null check covers leaving before any level object was loaded.
        if (LevelMng.currentLevelObj != null)
        {
            Destroy(LevelMng.currentLevelObj);
        }
    }

    void FalldownBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        // The camera is placed before the level loads; a ChallengeCurLevel1 of 3 reads
        // falldownCamPos[2].
        GameFCD.mainCamera.transform.position = falldownCamPos[LevelMng.ChallengeCurLevel1 - 1];
        Debug.Log(GameFCD.mainCamera.transform.position + "*******" + falldownCamPos[LevelMng.ChallengeCurLevel1 - 1]);

        // The play panel reads this type to know which challenge is running.
        GameFCD.chlgPlayPanel.challengeType = ChallengeType.falldown;

        // Tweening a throwaway int from 0 to 1 over 0.5 seconds acts as a delay: the level loads
        // in OnComplete, after the darken transition started below has begun. The first argument 0
        // selects the fall-down challenge and the second is the zero-based level.
        int num = 0;
        DOTween.To(() => { return num; },
            (x) => { num = x; },
            1, .5f).OnComplete(() =>
            {
                LevelMng.LoadChallengeLevel(0, LevelMng.ChallengeCurLevel1 - 1);
            });
        GameFCD.ScreenDarken(UIPanelType.ChlgPlayPanel, false);
    }

    void HitHeadBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        GameFCD.chlgPlayPanel.challengeType = ChallengeType.hithead;
        // Cleared before each new hit-head start.
        GameFCD.chlgPlayPanel.isGoonHithead = false;

        int num = 0;
        DOTween.To(() => { return num; },
            (x) => { num = x; },
            1, .5f).OnComplete(() =>
            {
                // Challenge index 1; the later handlers use 2, 3 and 4 in button order, each
                // paired with its own ChallengeCurLevelN minus one.
                LevelMng.LoadChallengeLevel(1, LevelMng.ChallengeCurLevel2 - 1);
            });
        // Unlike the fall-down handler, which calls ScreenDarken, the other four challenges
        // transition with SpriteDarken.
        GameFCD.SpriteDarken(UIPanelType.ChlgPlayPanel, false);
    }

    void WormholeBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        GameFCD.chlgPlayPanel.challengeType = ChallengeType.wormhole;

        int num = 0;
        DOTween.To(() => { return num; },
            (x) => { num = x; },
            1, .5f).OnComplete(() =>
            {
                LevelMng.LoadChallengeLevel(2, LevelMng.ChallengeCurLevel3 - 1);
            });
        GameFCD.SpriteDarken(UIPanelType.ChlgPlayPanel, false);
    }

    void MazeBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        GameFCD.chlgPlayPanel.challengeType = ChallengeType.maze;
        int num = 0;
        DOTween.To(() => { return num; },
            (x) => { num = x; },
            1, .5f).OnComplete(() =>
            {
                LevelMng.LoadChallengeLevel(3, LevelMng.ChallengeCurLevel4 - 1);
            });
        GameFCD.SpriteDarken(UIPanelType.ChlgPlayPanel, false);
    }

    void GhostBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        GameFCD.chlgPlayPanel.challengeType = ChallengeType.ghost;
        int num = 0;
        DOTween.To(() => { return num; },
            (x) => { num = x; },
            1, .5f).OnComplete(() =>
            {
                LevelMng.LoadChallengeLevel(4, LevelMng.ChallengeCurLevel5 - 1);
            });
        GameFCD.SpriteDarken(UIPanelType.ChlgPlayPanel, false);
    }

    void Init()
    {
        // Fall-down shows the current level out of six; hit-head shows the best score stored under
        // the HitHeadScore key, which PlayerPrefs returns as 0 if it was never set.
        falldownTxt.text = "挑战 " + LevelMng.ChallengeCurLevel1 + "/6";
        hitheadTxt.text = "最高得分：" + PlayerPrefs.GetInt("HitHeadScore");

        // An isOpenChallenge of 1 enables only the fall-down button, while 2 enables both
        // fall-down and hit-head; the interactable checks leave already-enabled buttons untouched
        // on repeated entries.
        if (GameFCD.mainPanel.isOpenChallenge == 1 && !falldownBtn.interactable)
        {
            falldownBtn.interactable = true;
        }
        if (GameFCD.mainPanel.isOpenChallenge == 2 && !hitheadBtn.interactable)
        {
            falldownBtn.interactable = true;
            hitheadBtn.interactable = true;
        }
    }
}

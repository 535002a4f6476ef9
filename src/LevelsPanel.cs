/*
 * Shows one chapter of up to ten levels as a grid of LevelBtnItem buttons, with the coin count and
 * fill bars for stars and completed levels. Entering the panel calls LoadLevels, which picks the
 * chapter from the current level unless the next-chapter button set isChapterLoad. It then works
 * out the level range and star totals, animates the bars and calls Init to rebuild the grid.
 * Clicking a level shows an interstitial and loads the level after half a second. The next-chapter
 * button moves on only when that chapter's first level is unlocked.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelsPanel : BasePanel
{
    //用来获取章节节点的引用
    private UIManager uiManager;
    private GameFacade gameFcd;
    private LevelManager levelMng;

    /// <summary>
    /// Chapters are 1-based; chapter n covers levels 10n-9 to 10n.
    /// </summary>
    [HideInInspector]
    public int chapterId = 1;
    private int startLevelNum = 1;
    private int lastLevelNum = 1;
    /// <summary>
    /// Number of buttons in the current chapter; it is fewer than ten only for a short last
    /// chapter.
    /// </summary>
    private int levelNUm = 10;
    private Text chapterTxt;
    private Text levelNumTxt;
    private Text starNumTxt;
    private Image levelImg;
    private Image starImg;

    private Button backBtn;
    private Button nextChapterBtn;
    private Text coinTxt;

    private Transform levelItemParent;
    public LevelBtnItem[] levelItemArray;

    private RectTransform content;
    /// <summary>
    /// Stars per level for the current chapter, indexed from 0 relative to startLevelNum.
    /// </summary>
    private int[] levelStars;

    /// <summary>
    /// When true, LoadLevels keeps the chapterId already set instead of deriving it from the
    /// current level.
    /// </summary>
    public bool isChapterLoad = false;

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
        content = transform.Find("Rect/Content").GetComponent<RectTransform>();

        chapterTxt = transform.Find("Rect/Content/TOP/Title").GetComponent<Text>();
        starImg = transform.Find("Rect/Content/TOP/StarsTxt").GetComponent<Image>();
        levelImg = transform.Find("Rect/Content/TOP/LevelsTxt").GetComponent<Image>();
        levelNumTxt = transform.Find("Rect/Content/TOP/LevelsTxt/Txt").GetComponent<Text>();
        starNumTxt = transform.Find("Rect/Content/TOP/StarsTxt/Txt").GetComponent<Text>();
        coinTxt = transform.Find("Top/CoinTxt").GetComponent<Text>();

        backBtn = transform.Find("Top/BackBtn").GetComponent<Button>();
        nextChapterBtn = transform.Find("Rect/Content/NextChapterBtn").GetComponent<Button>();
        levelItemParent = transform.Find("Rect/Content/LEVELS").transform;

        backBtn.onClick.AddListener(BackBtnClick);
        nextChapterBtn.onClick.AddListener(NextChapterBtnClick);
    }

    // Use this for initialization
    void Start()
    {

    }

    public override void OnEnter()
    {
        base.OnEnter();
        gameObject.SetActive(true);
        LoadLevels();
    }

    public override void OnPause()
    {
        base.OnPause();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike OnEnter, resuming only shows the panel again and does not rebuild the grid.
    /// </summary>
    public override void OnResume()
    {
        base.OnResume();
        Debug.Log("LevelsPanel");
        gameObject.SetActive(true);
    }

    public override void OnExit()
    {
        base.OnExit();
        gameObject.SetActive(false);
    }

    private void Init()
    {
        // DestroyImmediate lowers childCount inside the loop; Destroy would wait until the end of
        // the frame and this loop would never end.
        while (levelItemParent.childCount > 0)
        {
            DestroyImmediate(levelItemParent.GetChild(0).gameObject);
        }
        // Every level up to this number gets unlocked below.
        int hightLevel = LevelManager.HIGHEST_LEVEL;//获得当前最大解锁的关卡，新的游戏默认是1  
        levelItemArray = null;

        levelItemArray = new LevelBtnItem[levelNUm];
        for (int i = 0; i < levelNUm; i++)
        {
            LevelBtnItem item = (Instantiate(Resources.Load("UI/Item/LevelBtnItem")) as GameObject).GetComponent<LevelBtnItem>();
            item.transform.SetParent(levelItemParent, false);
            item.Init(startLevelNum + i);
            item.UpdateLevelItem(levelStars[i], null);//截图暂时不存
            // Each screenshot loads in its own coroutine on this panel, after the button is
            // already in place.
            StartCoroutine(LevelMng.GetCaptureScreen(item.splashImg, startLevelNum + i));

            // Copying the id into a local made inside the loop gives each listener its own value;
            // capturing i would give every listener the loop's final value.
            int levelid = startLevelNum + i;
            item.levelBtn.onClick.AddListener(() =>
            {
                levelBtnClick(levelid);
            });

            //如果是当前解锁的关卡设置为交互状态
            if (levelid <= hightLevel)
            {
                item.UnlockLevel();
            }

            levelItemArray[i] = item;
        }

        // Example: chapter 3 with 25 levels in total gives start 21, count 5 and last 25.
        lastLevelNum = startLevelNum + levelNUm - 1;

        // Two buttons fit in a row, so 10 levels need 5 rows and 5 levels need 3.
        int num = 0;
        if (levelNUm % 2 == 0)
        {
            num = levelNUm / 2;
        }
        else
        {
            num = levelNUm / 2 + 1;
        }


        // The final chapter gets an extra closing item, which takes one more row.
        if (lastLevelNum == LevelMng.totalLevelNum)//是最后一章实例化最后一关
        {
            num++;
            Transform item = (Instantiate(Resources.Load("UI/Item/LevelBtnLast")) as GameObject).transform;
            item.SetParent(levelItemParent, false);
        }

        if (num < 2)//最少有两行，一行一个关卡是不行的
        {
            num = 2;
        }

        // Example: with 5 rows the height is 747*5 + 4*50 + 350 + 530 = 4815.
        content.sizeDelta = new Vector2(1080, 747 * num + (num - 1) * 50 + 350 + 530);
    }

    private void levelBtnClick(int levelId)
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        //如果第一章节没有解锁新手引导特效
        if (PlayerPrefs.GetInt("UnlockLevel_19") == 0 && levelId > 10)
        {
            if (PlayerPrefs.GetInt("DDUnlock", 0) == 0)
            {
                LevelManager.Instance.ShowLevelUnlockHint();
                return;
            }
        }
        GameFacade.Instance.isOpenRewardImg = true;

        GameFCD.playPanel.gameTimes = 1;

        int tempCoin = 0;
        // Tweening a throwaway int from 0 to 1 over 0.5 seconds works as a delay, so the level
        // loads only after the darkening has started.
        DOTween.To(() =>
        {
            return tempCoin;
        }, x =>
        {
            tempCoin = x;
        }, 1, 0.5f).OnComplete(() =>
        {
            LevelMng.LoadLevelById(levelId);

        });

        GameFCD.SpriteDarken(UIPanelType.PlayPanel, false);

        // The level-start event and the interstitial fire right away, before the delayed load.
        AdsManager.LevelStart("level" + levelId.ToString());

        GameFCD.adsMng.ShowInsert();

    }

    //返回章节菜单按钮
    private void BackBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        Debug.Log("加载章节");
        GameFCD.ScreenDarken(UIPanelType.ChapterPanel, false);
    }

    //关卡面板上的进入下一章
    private void NextChapterBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
                
        int hightLevel = LevelManager.HIGHEST_LEVEL;
        // The chapter is raised before checking; a chapter that can't be opened is undone, and
        // going past the last chapter is clamped.
        chapterId++;
        GameFCD.ScreenDarken();
        if (chapterId <= LevelMng.chapterNum)
        {
            // Example: moving to chapter 2 needs the highest unlocked level to be at least 11.
            if (hightLevel >= chapterId * 10 - 9)//这一章节的第一关通关以后才能进入下一章节
            {
                isChapterLoad = true;
                int tempCoin = 0;
                DOTween.To(() =>
                {
                    return tempCoin;
                }, x =>
                {
                    tempCoin = x;
                }, 1, 0.5f).OnComplete(() =>
                {
                    // The reload is delayed by the same half-second dummy tween.
                    LoadLevels();
                });

            }
            else
            {
                chapterId--;
            }
        }
        else
        {
            chapterId = LevelMng.chapterNum;
        }
    }

    public void UpdateCoins(int num)
    {
        coinTxt.text = num.ToString();
    }

    public void LoadLevels()
    {
        //更新金币数量
        UpdateCoins(GameFCD.coinNum);

        if (!isChapterLoad)//如果从章节界面进入,直接读当前关卡所在章节
        {
            // Example: level 23 gives chapter 3, and level 20, with no remainder, gives chapter 2.
            int currentLevel = LevelMng.CurrentLevel;
            if (currentLevel % 10 > 0)
            {
                chapterId = currentLevel / 10 + 1;
            }
            else
            {
                chapterId = currentLevel / 10;
            }
        }

        chapterTxt.text = "章节" + chapterId.ToString();

        // For chapter 99 only the title changes; the range, bars and grid are not rebuilt.
        if (chapterId != 99)//假如只是非速通完第一章出来的
        {
            levelNUm = 10;
            startLevelNum = chapterId * 10 - 9;

            if (chapterId * 10 <= LevelMng.totalLevelNum)
            {
                levelNUm = 10;
            }
            else
            {
                // Example: 25 levels in total and chapter 3 gives 25 - 20 = 5 levels.
                levelNUm = LevelMng.totalLevelNum - (chapterId - 1) * 10;
            }

            int num = 0;
            int starsNum = 0;
            //获取关卡星星
            levelStars = levelMng.chapterDatasResult[chapterId];

            for (int i = 0; i < levelNUm; i++)
            {
                starsNum += levelStars[i];
                if (levelStars[i] != 0)
                {
                    num++;
                }
            }
            starNumTxt.text = starsNum.ToString() + "/" + (levelNUm * 3).ToString();
            levelNumTxt.text = "关卡:" + num.ToString() + "/" + levelNUm.ToString();

            // Example: 17 stars across 10 levels fills 17/30 ≈ 0.57, and 6 levels with any stars
            // fills 0.6; both bars restart at 0 and tween over half a second.
            float starEnd = starsNum * 1f / (levelNUm * 3);
            float levelEnd = num * 1f / (levelNUm);
            starImg.fillAmount = 0;
            levelImg.fillAmount = 0;
            DOTween.To(() =>
            {
                return starImg.fillAmount;
            }, x =>
            {
                starImg.fillAmount = x;
            }, starEnd, 0.5f).OnComplete(() =>
            {
                starImg.fillAmount = starEnd;
            });

            DOTween.To(() =>
            {
                return levelImg.fillAmount;
            }, x =>
            {
                levelImg.fillAmount = x;
            }, levelEnd, 0.5f).OnComplete(() =>
            {
                levelImg.fillAmount = levelEnd;
            });

            // Init comes last because it reads startLevelNum, levelNUm and levelStars as set
            // above.
            Init();
        }
    }
}

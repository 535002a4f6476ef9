/*
 * Builds the chapter list once and refreshes it on later visits. On the first OnEnter,
 * LoadChapters derives the chapter count from the total number of levels, Init instantiates one
 * ChapterItem per ten levels plus a closing item and sizes the scroll content, and
 * UpdateLoadChapters fills in splash screenshots, star totals and unlock state; later entries
 * rerun only UpdateLoadChapters. A chapter click hands the chapter id to the levels panel and
 * transitions to it, while the back button loads the Start scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class ChapterPanel : BasePanel
{
    UIManager uiManager;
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
    Transform chapterParent;
    RectTransform content;

    /// <summary>
    /// Filled by Init, one entry per chapter in chapter order.
    /// </summary>
    public ChapterItem[] chapterItemArray;
    /// <summary>
    /// Starts at 10 and is replaced by LoadChapters before Init uses it.
    /// </summary>
    private int chapterNum = 10;
    private int[] chapterStars;

    /// <summary>
    /// Prevents the items from being instantiated twice; OnEnter sets it before the first load.
    /// </summary>
    private bool isHasLoaded;

    private void Awake()
    {
        backBtn = transform.Find("Top/BackBtn").GetComponent<Button>();
        coinTxt = transform.Find("Top/CoinTxt").GetComponent<Text>();
        chapterParent = transform.Find("Rect/Content/LEVELS").transform;
        content = transform.Find("Rect/Content").GetComponent<RectTransform>();

        backBtn.onClick.AddListener(BackBtnClick);
    }

    void Start()
    {
        
    }

    public override void OnEnter()
    {
        base.OnEnter();
        UpdateCoins(GameFCD.coinNum);
        this.gameObject.SetActive(true);

        if (!isHasLoaded)
        {
            isHasLoaded = true;
            Debug.Log("1进入");
            LoadChapters();
        }
        else
        {
            UpdateLoadChapters();
            Debug.Log("2进入");
        }

    }

    public override void OnPause()
    {
        base.OnPause();
        this.gameObject.SetActive(false);
    }

    public override void OnResume()
    {
        base.OnResume();
        this.gameObject.SetActive(true);
    }

    public override void OnExit()
    {
        base.OnExit();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 更新金币
    /// </summary>
    public void UpdateCoins(int coinNum)
    {
        coinTxt.text = coinNum.ToString();
    }

    void Init()
    {
        chapterItemArray = new ChapterItem[chapterNum];

        for (int i = 0; i < chapterNum; i++)
        {
            ChapterItem item = (Instantiate(Resources.Load("UI/Item/ChapterItem")) as GameObject).GetComponent<ChapterItem>();
            item.transform.SetParent(chapterParent, false);
            // The last chapter ends at totalLevelNum, so a partial chapter shows its true range:
            // 95 levels make chapter 10 run 91-95.
            if (i == chapterNum - 1)
            {
                item.Init(i + 1, (i + 1) * 10 - 9, LevelMng.totalLevelNum);
            }
            else
            {
                item.Init(i + 1, (i + 1) * 10 - 9, (i + 1) * 10);
            }

            // Copied into a per-iteration local so each listener captures its own id instead of
            // the loop variable shared by all iterations.
            int chapterid = i + 1;
            item.chapterBtn.onClick.AddListener(() =>
            {
                ChapterBtnClick(chapterid, chapterid * 10 - 9, chapterid * 10);
            });

            chapterItemArray[i] = item;
        }
        Transform lastItem = (Instantiate(Resources.Load("UI/Item/ChapterLast")) as GameObject).transform;
        lastItem.SetParent(chapterParent, false);
        // With 10 chapters the height is 11200 + 2326.5 + 215 + 964.5 = 14706; only with zero
        // chapters does the sum (1391) drop below the 1920 floor.
        Vector2 contentSize = new Vector2(0, chapterNum*1120+(chapterNum +1)*211.5f+215f+964.5f);
        if (contentSize.y<1920)
        {
            contentSize.y = 1920;
        }
        content.sizeDelta = contentSize;
    }

    void ChapterBtnClick(int chapterid, int starlevel, int endlevel)
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        Debug.Log("章数" + chapterid);
        // The flag and id are set before the transition so the levels panel knows which chapter to
        // show when it opens.
        GameFCD.levelsPanel.isChapterLoad = true;
        GameFCD.levelsPanel.chapterId = chapterid;
        GameFCD.ScreenDarken(UIPanelType.LevelsPanel, false);
        Debug.Log("加载LevelsPanel");
    }

    void BackBtnClick()
    {
        SceneManager.LoadScene("Start");
    }

    /// <summary>
    /// 加载章节关卡数
    /// </summary>
    public void LoadChapters()
    {
        // Rounds up: 95 levels give 9 + 1 = 10 chapters, while 90 give exactly 9.
        if (LevelMng.totalLevelNum % 10 > 0)
        {
            chapterNum = LevelMng.totalLevelNum / 10 + 1;
        }
        else
        {
            chapterNum = LevelMng.totalLevelNum / 10;
        }
        chapterStars = new int[chapterNum];
        Debug.Log("初始化-----");
        Init();
        Debug.Log("更新-----");
        UpdateLoadChapters();
        Debug.Log("完毕-----");
    }

    /// <summary>
    /// 加载章节显示内容
    /// </summary>
    public void UpdateLoadChapters()
    {

        for (int i = 0; i < chapterItemArray.Length; i++)
        {
            // Each card's splash is fetched by a coroutine from the chapter's first level number,
            // that is 1, 11, 21 and so on.
            StartCoroutine(LevelMng.GetCaptureScreen(chapterItemArray[i].splashImg, (i + 1) * 10 - 9));
        }

        //解锁章节  多少关解锁一章
        int highestLevel = LevelManager.HIGHEST_LEVEL; //到达最大关卡
        // The star data needs one entry per chapter; otherwise star totals and unlocking are
        // skipped, although the screenshot coroutines above have already started.
        if (chapterNum != LevelMng.chapterStarDatas.Count)//如果不相等，出错
        {
            return;
        }
        // The LevelMng getter call above has already filled levelMng, which this loop condition
        // reads directly.
        for (int i = 0; i < levelMng.chapterStarDatas.Count; i++)
        {
            // chapterDatasResult is keyed by the 1-based chapter id, and the stars of its levels
            // are summed, so {3, 2, 0} gives 5.
            int[] starList = LevelMng.chapterDatasResult[i + 1];
            int levelNum = starList.Length;
            int chapterStarNum = 0;

            for (int j = 0; j < starList.Length; j++)
            {
                chapterStarNum += starList[j];
            }
            Debug.Log("6-----" + chapterStarNum);
            chapterItemArray[i].UpdateChapterItem(chapterStarNum);

            // A chapter unlocks once the highest reached level is at least its first level, so a
            // HIGHEST_LEVEL of 21 unlocks chapters 1 to 3.
            if (highestLevel >= (i + 1) * 10 -9)
            {
                chapterItemArray[i].UnLockChapter();
            }
        }
    }
}

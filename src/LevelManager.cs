/*
 * LevelManager (on "Scripts") keeps the level progress and makes the levels. Normal levels are the
 * prefabs "Levels/Level" + n (n from 1 to totalLevelNum), challenge levels "ChallengeLevels/" + the
 * challenge type name + n (falldown1..6 are challenge1s). Progress is kept in PlayerPrefs:
 * "CurrentLevel", "HighestLevel" (HIGHEST_LEVEL), "StarOfLevel_n" (stars of level n), "UnlockLevel_n"
 * (1 once level n is unlocked) and "ChallengeCurLevel" ("a,b,c,d,e", as ChlgPlayPanel saves it).
 * A normal level gets the shared line drawing (DrawLine) when it is made.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; NormalBall and others reach the manager through it.
    /// </summary>
    public static LevelManager Instance;
    /// <summary>
    /// Static and read from "HighestLevel" in Awake; only GamePass raises it.
    /// </summary>
    public static int HIGHEST_LEVEL = 1;            // 最大解锁关卡

    private GameFacade gameFcd;
    /// <summary>
    /// Reads GameFacade.Instance on first use and keeps it. While that is still null, every later
    /// read tries again.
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

    #region 关卡
    public int totalLevelNum = 200;                 // 总关卡数
    public bool isTest = false;
    [HideInInspector]
    public int chapterNum;                          // 章节数，每章10关
    [HideInInspector]
    public int CurrentLevel = 1;                    // 当前关卡，从1开始
    [HideInInspector]
    public GameObject currentLevelObj;
    [HideInInspector]
    public GameObject[] currentLevelHintLines = new GameObject[0];
    #endregion

    #region 星星数据
    public Dictionary<int, int[]> chapterDatasResult = new Dictionary<int, int[]>();   // 章节id -> 各关星星
    public List<int[]> chapterStarDatas = new List<int[]>();                           // 每章一项
    #endregion

    #region 关卡状态
    [HideInInspector]
    public GameModel gameModel = GameModel.normal;
    [HideInInspector]
    public ChallengeType challengeType;
    [HideInInspector]
    public bool isEnableDrawLine;
    [HideInInspector]
    public bool isPassLevel;
    [HideInInspector]
    public bool isDrawLimit;
    [HideInInspector]
    public int drawTimes;
    #endregion

    #region 皮肤
    public Color[] inkSkinObjs = new Color[] { Color.black };     // 墨水颜色
    [HideInInspector]
    public int inkIndex = 0;
    [HideInInspector]
    public SpriteRenderer ballRenderer;
    #endregion

    #region 挑战
    public GameObject[] challenge1s = new GameObject[6];         // 下落关卡
    public Sprite[] challengeSprites = new Sprite[5];            // 挑战图标
    [HideInInspector]
    public int ChallengeCurLevel1 = 1, ChallengeCurLevel2 = 1, ChallengeCurLevel3 = 1, ChallengeCurLevel4 = 1, ChallengeCurLevel5 = 1;
    #endregion

    private DDTip ddTip;

    void Awake()
    {
        Instance = this;
        HIGHEST_LEVEL = PlayerPrefs.GetInt("HighestLevel", 1);
        CurrentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        // Rounds up: 200 levels give 20 chapters, 205 give 21.
        chapterNum = (totalLevelNum + 9) / 10;
        chapterDatasResult.Clear();
        chapterStarDatas.Clear();
        for (int c = 1; c <= chapterNum; c++)
        {
            // The last chapter may be short: with 205 levels, chapter 21 gets Min(10, 205 − 200) =
            // 5 slots.
            int[] stars = new int[Mathf.Min(10, totalLevelNum - (c - 1) * 10)];
            for (int i = 0; i < stars.Length; i++)
            {
                // Chapter c slot i is level (c − 1) * 10 + i + 1, so chapter 3 slot 0 reads
                // "StarOfLevel_21".
                stars[i] = PlayerPrefs.GetInt("StarOfLevel_" + ((c - 1) * 10 + i + 1), 0);
            }
            // The same array goes into both collections, so a star changed through one shows in
            // the other and is what SavePassLevelData writes.
            chapterDatasResult[c] = stars;
            chapterStarDatas.Add(stars);
        }
        for (int i = 0; i < challenge1s.Length; i++)
        {
            // Concatenating the enum gives its member name, so the paths are
            // "ChallengeLevels/falldown1" to "falldown6". This replaces whatever the array held
            // before.
            challenge1s[i] = Resources.Load<GameObject>("ChallengeLevels/" + ChallengeType.falldown + (i + 1));
        }
        for (int i = 0; i < challengeSprites.Length; i++)
        {
            // Index i is cast to ChallengeType, so each sprite path uses the name of the member
            // with value i.
            challengeSprites[i] = Resources.Load<Sprite>("Challenge/" + (ChallengeType)i);
        }
        // Five comma-separated values, one per challenge type, all 1 when nothing is saved.
        string[] challengeData = PlayerPrefs.GetString("ChallengeCurLevel", "1,1,1,1,1").Split(',');
        ChallengeCurLevel1 = int.Parse(challengeData[0]);
        ChallengeCurLevel2 = int.Parse(challengeData[1]);
        ChallengeCurLevel3 = int.Parse(challengeData[2]);
        ChallengeCurLevel4 = int.Parse(challengeData[3]);
        ChallengeCurLevel5 = int.Parse(challengeData[4]);
    }

    /// <summary>
    /// 加载关卡，index 从0开始
    /// </summary>
    public void LoadLevel(int index)
    {
        // DestroyImmediate removes the old level at once instead of at the end of the frame, so
        // old and new never exist together.
        if (currentLevelObj != null)
        {
            DestroyImmediate(currentLevelObj);
        }
        // index is 0-based: index 4 sets CurrentLevel 5, saves it and loads "Levels/Level5".
        CurrentLevel = index + 1;
        PlayerPrefs.SetInt("CurrentLevel", CurrentLevel);
        PlayerPrefs.Save();
        currentLevelObj = Instantiate(Resources.Load<GameObject>("Levels/Level" + CurrentLevel));
        Level level = currentLevelObj.GetComponent<Level>();
        // GetComponent also matches subclasses, so a prefab that already has any DrawLine does not
        // get a second one.
        if (currentLevelObj.GetComponent<DrawLine>() == null)
        {
            currentLevelObj.AddComponent<DrawLine>();
        }
        // Every hint line starts hidden. hintlineObjs holds components, so each entry's gameObject
        // is kept.
        currentLevelHintLines = new GameObject[level.hintlineObjs.Length];
        for (int i = 0; i < currentLevelHintLines.Length; i++)
        {
            currentLevelHintLines[i] = level.hintlineObjs[i].gameObject;
            currentLevelHintLines[i].SetActive(false);
        }
        // Runs only after the new level and its DrawLine exist.
        GameFCD.playPanel.DrawModelInit();
    }

    public void LoadLevelById(int id)
    {
        LoadLevel(id - 1);
    }

    /// <summary>
    /// CurrentLevel is 1-based, so passing it as the 0-based index loads the next level: from level
    /// 5, LoadLevel(5) loads Level6.
    /// </summary>
    public void NextLevel()
    {
        LoadLevel(CurrentLevel);
    }

    /// <summary>
    /// 加载挑战关卡，type 为 ChallengeType，index 从0开始
    /// </summary>
    public void LoadChallengeLevel(int type, int index)
    {
        if (currentLevelObj != null)
        {
            DestroyImmediate(currentLevelObj);
        }
        // Type 0 uses the preloaded falldown prefabs; other types load "ChallengeLevels/" + type
        // name + (index + 1) each time. Challenge levels get no DrawLine here and no saved
        // progress.
        GameObject prefab = type == 0 ? challenge1s[index] : Resources.Load<GameObject>("ChallengeLevels/" + (ChallengeType)type + (index + 1));
        currentLevelObj = Instantiate(prefab);
    }

    /// <summary>
    /// 保存一章的星星
    /// </summary>
    public void SavePassLevelData(int chapterID)
    {
        // chapterID is 1-based and must be a key filled in Awake. The whole chapter's stars are
        // written back.
        int[] stars = chapterDatasResult[chapterID];
        for (int i = 0; i < stars.Length; i++)
        {
            PlayerPrefs.SetInt("StarOfLevel_" + ((chapterID - 1) * 10 + i + 1), stars[i]);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 通关：解锁下一关
    /// </summary>
    public void GamePass()
    {
        // Only raises the highest level: passing level 5 with highest 5 makes it 6 and sets
        // "UnlockLevel_6". Replaying an earlier level changes nothing.
        if (CurrentLevel + 1 > HIGHEST_LEVEL)
        {
            HIGHEST_LEVEL = CurrentLevel + 1;
            PlayerPrefs.SetInt("HighestLevel", HIGHEST_LEVEL);
            PlayerPrefs.SetInt("UnlockLevel_" + HIGHEST_LEVEL, 1);
            PlayerPrefs.Save();
        }
    }

    public void SetBallSkin(SpriteRenderer renderer)
    {
        // 小球保持预制体上的皮肤
        ballRenderer = renderer;
    }

    #region 墨水
    public void UpdateInk(float usedInk)
    {
        GameFCD.UpdateInk(usedInk);
    }
    public int GetInk()
    {
        return GameFCD.GetInk();
    }
    #endregion

    /// <summary>
    /// 关卡截图
    /// </summary>
    public IEnumerator GetCaptureScreen(RawImage img, int levelId)
    {
        // Resources.Load gives null when no capture exists, leaving the image without a texture.
        img.texture = Resources.Load<Texture2D>("Captures/Level" + levelId);
        yield break;
    }

    /// <summary>
    /// 未解锁关卡提示
    /// </summary>
    public void ShowLevelUnlockHint()
    {
        // The tip is made on first use, placed under the canvas keeping its local layout, and
        // reused afterwards.
        if (ddTip == null)
        {
            ddTip = Instantiate(Resources.Load<GameObject>("UI/DDTip")).GetComponent<DDTip>();
            ddTip.transform.SetParent(GameFCD.canvas.transform, false);
        }
        ddTip.ShowTip();
    }
}

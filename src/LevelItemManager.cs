/*
 * Builds the level-select screen in two tiers: one menu entry per block of ten levels and, when an
 * unlocked entry is clicked, a panel of level icons for that block. Star and unlock data come from
 * LevelData.Instance.starArr and unlockArr, both indexed by zero-based level. The chosen block is
 * kept in PlayerPrefs under "currentPage", so it survives scene reloads. LevelMenuItem calls back
 * through the static Instance set in Awake. Selecting a level stores it in LevelData and loads the
 * Game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelItemManager : MonoBehaviour
{
    public Transform levelMenuParent;
    public Transform levelItemParent;
    public GameObject levelMenuPre;
    public GameObject levelItemPre;
    public RectTransform levelMenuContent;
    public RectTransform levelItemContent;
    public GameObject levelItemView; 
    
    /// <summary>
    /// Assigned in Awake, so other objects can use it only after this component has woken.
    /// </summary>
    public static LevelItemManager Instance;

    public Text starNumText;

    int menuNum;

    private bool isBackHome;

    public SliderControl slider;

    public Text levelItemParentStarText;

    public Text levelItemParentMiniStarText;

    public Text levelItemParentLevelText;

    public Text levelItemParentProgressText;

    public Image levelItemParentProgressImage;

    /// <summary>
    /// Backed by PlayerPrefs rather than a field, so every read and write goes to storage;
    /// LevelSelectManager uses the same key.
    /// </summary>
    public int curPage
    {
        get { return PlayerPrefs.GetInt("currentPage", 0);}
        set { PlayerPrefs.SetInt("currentPage",value);
    }
    }

    /// <summary>
    /// Holds one entry per block of ten levels and is filled by InitLevel; MenuButtonClick indexes
    /// it by curPage, so InitLevel must run first.
    /// </summary>
    LevelMenuItem[] levelMenuItems;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // InitLevel sets menuNum, which SetSliderValue divides by, so this order matters.
        InitLevel();
        SetSliderValue(curPage);
        slider.LocateButtonClick();

        if(LevelData.Instance.CheckBannerCDTime()&&!AdsTimeManager.NoAd&&!GameAddSet.instance.GetIsWeekPack())
        {
        TJAds.ShowBanner(new TJAds.Param { place = TJAds.Place.Banner });

        }
        TJGsa.Event(new TJGsa.Param { id = "gqxz" });
    }

    private void Update()
    {
        // isBackHome stops repeated Escape presses from starting the scene jump more than once.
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
    }

    private void SetSliderValue(int index)
    {
        // Rounds the index down to an even number, then maps it to 0..1 across the menus; with
        // menuNum 5 and index 3, (3 - 1) / 4 gives 0.5.
        float value = (float)(index - index % 2) / (menuNum - 1f);
        slider.locateValue = value;

    }

    void InitLevel()
    {
        int maxStarNum = LevelData.Instance.maxStar;
        int starNum = 0;
        for (int i = 0; i < LevelData.Instance.starArr.Length; i++)
        {
            starNum += LevelData.Instance.starArr[i];
        }
        string starNumStr = starNum.ToString() + " / " + maxStarNum.ToString();
        starNumText.text = starNumStr;
        levelItemParentStarText.text = starNumStr;
        // Ten levels per menu, rounded up, so 25 levels give 3 menus.
        menuNum = Mathf.CeilToInt(LevelData.LevelCount / 10f);

        levelMenuItems = new LevelMenuItem[menuNum];



        //菜单
        for (int i = 0; i < menuNum; i++)
        {
            Transform obj = Instantiate(levelMenuPre, levelMenuParent).transform;
            // Every block holds ten levels except possibly the last; with 25 levels, menu 2 gets
            // 25 - 20 = 5.
            int count = (i + 1) * 10 <= LevelData.LevelCount ? 10 : LevelData.LevelCount - i * 10;
            obj.name = "LevelMenu_" + (i * 10 + 1).ToString() + "-" + (i * 10 + count).ToString();
            levelMenuItems[i] = obj.GetComponent<LevelMenuItem>();
            levelMenuItems[i].SetIndex(i);
            levelMenuItems[i].SetLevel(i * 10 + 1, i * 10 + count);
            // A block counts as unlocked when its first level is unlocked.
            levelMenuItems[i].SetUnLock(LevelData.Instance.unlockArr[i*10] == 1);
            int totalNum = count * 3;
            int num = 0;
            for (int j = i * 10; j < i * 10 + count; j++)
            {
                num += LevelData.Instance.starArr[j];
            }
            levelMenuItems[i].SetStarNum(num, count * 3);
            // The displayed unlock requirement grows by 24 stars per block, so block 0 shows 0 and
            // block 2 shows 48.
            levelMenuItems[i].SetUnlockStarNum(i*24);
            levelMenuItems[i].SetSelect(i == curPage);
        }

        // Content height is 1000 units per child of the menu content.
        float contentLength = levelMenuContent.transform.childCount * 1000;

        levelMenuContent.sizeDelta = new Vector2(levelMenuContent.sizeDelta.x, contentLength);
    }

    public void MenuButtonClick(int index)
    {
        if (curPage != index)
        {
            Debug.Log("curpage  " + curPage + "levelmenulength   " + levelMenuItems.Length + "index    " + index);
            // Reads the stored page before it is overwritten below, so the old entry loses its
            // check mark.
            levelMenuItems[curPage].SetSelect(false);
            levelMenuItems[index].SetSelect(true);

        }
        curPage = index;
        SetSliderValue(curPage);
        // ShowLevelItem(true) only activates the view; icons from an earlier call are removed only
        // by ShowLevelItem(false).
        ShowLevelItem(true);
       
        //菜单
        int count = (index + 1) * 10 <= LevelData.LevelCount ? 10 : LevelData.LevelCount - index * 10;
        int totalNum = count * 3;
        int num = 0;
        int unlockNum = 0;
        for (int j = index * 10; j < index * 10 + count; j++)
        {
            num += LevelData.Instance.starArr[j];
            if (LevelData.Instance.unlockArr[j] == 1)
            {
                unlockNum++;
            }
        }
        levelItemParentMiniStarText.text = num + " / " + totalNum;
        levelItemParentLevelText.text = "关卡   " + (index * 10 + 1) + " - " + (index * 10 + count);
        levelItemParentProgressText.text = unlockNum + " / " + count;
        // The fill resets to zero and tweens over 0.8 seconds to the unlocked share of the block,
        // so 7 of 10 unlocked ends at 0.7.
        levelItemParentProgressImage.fillAmount = 0f;
        DOTween.To(() => levelItemParentProgressImage.fillAmount, x => levelItemParentProgressImage.fillAmount = x,
            (float)unlockNum / count, 0.8f).SetEase(Ease.InOutSine);
        //每一个
        for (int i = 0; i < count; i++)
        {
            int level = index * 10 + i;
            Transform levelObj = Instantiate(levelItemPre, levelItemParent).transform;
            CanvasGroup group = levelObj.GetComponent<CanvasGroup>();
            // Each icon starts transparent and fades in over 0.2 seconds, delayed 0.08 seconds per
            // position, so the icons appear one after another.
            group.alpha = 0f;
            DOTween.To(() => group.alpha, x => group.alpha = x,
                1, 0.2f).SetDelay(0.08f * i).SetEase(Ease.OutQuad);
            levelObj.name = "Level_" + level.ToString();
            levelObj.GetComponent<LevelIconItem>().SetLevel(level);
            // An icon shows as unlocked if its level is flagged unlocked or already has stars.
            levelObj.GetComponent<LevelIconItem>().SetUnLock(LevelData.Instance.unlockArr[level]==1 || LevelData.Instance.starArr[level] > 0);
            levelObj.GetComponent<LevelIconItem>().SetStarNum(LevelData.Instance.starArr[level]);

        }

    }

    public void ShowLevelItem(bool isShow)
    {
        levelItemView.SetActive(isShow);
        if (!isShow)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed during this
            // loop and every child is visited.
            for (int i = 0; i < levelItemParent.childCount; i++)
            {
                Destroy(levelItemParent.GetChild(i).gameObject);
            }
        }
        else
        {
            
        }
    }

    public void LevelButtonClick(int level)
    {
        // level is zero-based, matching the starArr and unlockArr indices.
        LevelData.Instance.currentLevel = level;
        SoundManger.Instance.PlaySound("Button");
        FadeManager.Instance.JumpScene("Game", 0.5f);
    }

}

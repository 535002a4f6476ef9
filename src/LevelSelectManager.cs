/*
 * Builds a paged level-select screen with one page of up to ten level buttons per block, laid out
 * side by side, plus one indicator dot per page. The current page is stored in PlayerPrefs under
 * "currentPage", the key LevelItemManager also uses. Every change to it, whether from the arrows
 * or the PageView callback OnPageChange, is followed by FreshPanel. FreshPanel updates the range
 * title, star totals, arrows, dot position and lock mask. Choosing a level writes it to LevelData
 * and loads the Game scene.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Five;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectManager : SceneSingleton<LevelSelectManager>
{

    public Transform levelContentParent;
    public GameObject levelContentPre;
    public GameObject levelItemPre;

    /// <summary>
    /// Number of pages, computed in InitLevel and read by FreshPanel and RightArrow.
    /// </summary>
    int pageNum;

    public int curPage
    {
        get { return PlayerPrefs.GetInt("currentPage", 0); }
        set { PlayerPrefs.SetInt("currentPage", value); }
    }

    public GameObject leftArrow;
    public GameObject rightArrow;

    public Text levelText;
    public Text starNumText;

    public PageView pageView;

    public GameObject dotPre;
    public Transform dotParent;
    public Transform dotMove;

    public GameObject empty;

    public GameObject mask;

    public CanvasGroup maskCavas;

    public Text maskHint;

    public Text totalStarHint;

    public Text pageNumText;
    
    /// <summary>
    /// Holds one dot per page in page order, so curPage indexes it directly.
    /// </summary>
    List<Transform> dotList = new List<Transform>();

    private bool isBackHome;

    private void Start()
    {
        InitLevel();
        
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !isBackHome)
        {
            isBackHome = true;
            BackButtonClick();
        }
    }

    void InitLevel()
    {
        pageNum = Mathf.CeilToInt(LevelData.LevelCount / 10f);
        for (int i = 0; i < pageNum; i++)
        {
            var obj = Instantiate(levelContentPre, levelContentParent).transform;
            // Pages sit 1300 units apart along x.
            obj.localPosition = i * Vector3.right * 1300;
            int count = (i + 1) * 10 <= LevelData.LevelCount ? 10 : LevelData.LevelCount - i * 10;
            obj.name = "Levels_" + (i * 10 + 1).ToString() + "-" + (i * 10 + count).ToString();
            for (int j = 0; j < count; j++)
            {
                int level = i * 10 + j;
                // An extra empty object is placed into the page just before the tenth button.
                if (j == 9)
                {
                    Instantiate(empty, obj);
                }
                Transform levelObj = Instantiate(levelItemPre, obj).transform;
                levelObj.name = "Level_" + level.ToString();
                // level is zero-based and indexes both LevelData arrays.
                levelObj.GetComponent<LevelItem>().SetData(level, LevelData.Instance.unlockArr[level] == 1,LevelData.Instance.starArr[level]);
            }

            GameObject go = Instantiate(dotPre, dotParent);
            dotList.Add(go.transform);
        }

        // The remaining setup is deferred to a coroutine so it runs on a later frame.
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        // Dot positions are read only after a frame has passed since the dots were created.
        yield return 0;
        // Zero duration snaps the indicator onto the saved page's dot instead of animating it.
        dotMove.DOLocalMoveX(dotList[curPage].localPosition.x, 0f);
        pageNumText.text = (curPage + 1) + " / " + pageNum;
        FreshPanel();
        yield return 0;
        // A second frame passes before the PageView moves to the saved page.
        pageView.pageTo(curPage);
    }

    void FreshPanel()
    {
        leftArrow.SetActive(curPage != 0);
        rightArrow.SetActive(curPage < pageNum-1);

        // Gives the one-based range shown to the player: page 2 gives 21 to 30, or 21 to 25 when
        // there are 25 levels.
        int start = curPage * 10 + 1;

        int end = (curPage + 1) * 10 <= LevelData.LevelCount ? (curPage + 1) * 10 : LevelData.LevelCount;
        levelText.text = "关卡 "+start +" - "+end;

        // Three stars per level, so the 21-to-25 example gives 15.
        int totalNum = (end - start + 1) * 3;

        int num = 0;

        // start is one-based, so the loop begins at start - 1 to index the zero-based star array.
        for (int i = start-1; i < end; i++)
        {
            num += LevelData.Instance.starArr[i];
        }

        starNumText.text = num + " / " + totalNum;

        dotMove.DOLocalMoveX(dotList[curPage].localPosition.x, 0.3f).SetEase(Ease.InOutSine);

        pageNumText.text = (curPage + 1) + " / " + pageNum;

        totalStarHint.text = string.Format("({0} / {1})", LevelData.Instance.totalStar , LevelData.Instance.maxStar);

        // A page is masked while its first level is locked; the hint asks for 24 stars per page
        // index, so page 2 asks for 48.
        if (LevelData.Instance.unlockArr[curPage * 10 ] == 0)
        {
            mask.SetActive(true);

            DOTween.To(() => maskCavas.alpha, x => maskCavas.alpha = x,
                1f, 0.3f);

            maskHint.text = string.Format("需要获得 {0} 颗星解锁",curPage * 24);
        }
        else
        {
            // The mask fades out and is deactivated only once the fade finishes.
            DOTween.To(() => maskCavas.alpha, x => maskCavas.alpha = x,
                0f, 0.3f).OnComplete(()=>mask.SetActive(false));
        }
    }

    public void MaskBtnClick()
    {
    }

    public void LeftArrow()
    {
        SoundManger.Instance.PlaySound("Button");
        // This bounds check, with the one in RightArrow, keeps curPage within 0 .. pageNum - 1.
        if (curPage > 0)
        {
            curPage--;
            pageView.pageTo(curPage);
            FreshPanel();
        }
    }

    public void RightArrow()
    {
        SoundManger.Instance.PlaySound("Button");
        if (curPage < pageNum-1)
        {
            curPage++;
            pageView.pageTo(curPage);
            FreshPanel();
        }
    }

    public void OnPageChange(int curPage,int prePage)
    {
        // The parameter shadows the property, so this. is needed to write the stored page.
        this.curPage = curPage;
        FreshPanel();
    }

    public void BackButtonClick()
    {
        SoundManger.Instance.PlaySound("Button");
        FadeManager.Instance.JumpScene("Start",0.5f);
    }

    public void ButtonClick(int level)
    {
        LevelData.Instance.currentLevel = level;
        FadeManager.Instance.JumpScene("Game",0.5f);
    }

   
}

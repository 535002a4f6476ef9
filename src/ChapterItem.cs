/*
 * Displays one chapter card: Init sets its id, title and level range and stores how many levels it
 * spans, UpdateChapterItem shows the stars earned out of three per level, and UnLockChapter hides
 * the lock and enables the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterItem : MonoBehaviour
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


    public Text titleTxt;
    public Text levelNumTxt;
    public Text starNumTxt;
    public RawImage splashImg;
    public Image fullStarImg;
    public Image lockImg;
    public Button chapterBtn;

    public int chapterId = 1;
    int levelNum;

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// 更新星星数量
    /// </summary>
    public void UpdateChapterItem(int starNum, Texture2D splash = null)
    {
        // Relies on levelNum from Init, so Init must run first; a chapter spanning levels 91-95
        // gives levelNum 5 and a maximum of 15 stars.
        starNumTxt.text = starNum.ToString() + "/" + (levelNum * 3).ToString();

        if (splash != null)
        {
            splashImg.texture = splash;
        }

        // The full-star image is only switched on here, never off.
        if (starNum == levelNum * 3)
        {
            fullStarImg.enabled = true;
        }
    }
    public void Init(int chapterId, int startLevel, int endLevel)
    {
        this.chapterId = chapterId;
        titleTxt.text = "章节" + chapterId.ToString();
        levelNumTxt.text = startLevel.ToString() + "-" + endLevel.ToString();
        levelNum = endLevel - startLevel + 1;
    }

    public void UnLockChapter()
    {
        lockImg.gameObject.SetActive(false);
        chapterBtn.interactable = true;
    }
}

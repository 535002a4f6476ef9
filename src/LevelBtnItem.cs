/*
 * Drives one button in the level grid. Init sets its level number, UpdateLevelItem shows zero to
 * three stars and an optional screenshot, and UnlockLevel removes the lock overlay and makes the
 * button clickable.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelBtnItem : MonoBehaviour
{
    private int starsNum;
    public Button levelBtn;
    public Text levelIdTxt;
    public Image fullStarImg;//集满三星的图片
    public Image star1Img;
    public Image star2Img;
    public Image star3Img;
    public RawImage splashImg;//关卡截图的图片
    public Image lockImg;

    public int levelId = 1;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
    /// <summary>
    /// 更新关卡菜单，展示三个星星
    /// </summary>
    public void UpdateLevelItem(int starNum,Texture2D splash=null)
    {
        starsNum = starNum;
        if(splash!= null)        {            splashImg.texture = splash;        }

        switch(starNum)
        {
            case 0:
                StarsActive(false, false, false);
                break;
            case 1:
                StarsActive(true, false, false);
                break;
            case 2:
                StarsActive(true, true, false);
                break;
            case 3:
                StarsActive(true, true, true);
                // Only the three-star case touches the full-star badge.
                fullStarImg.enabled = true;
                break;
        }
    }

    /// <summary>
    /// Stores the level id used by click handlers and shows it as the label.
    /// </summary>
    public void Init(int levelId)
    {
        this.levelId = levelId;
        levelIdTxt.text = levelId.ToString();
    }

    private void StarsActive(bool star1,bool star2,bool star3)
    {
        star1Img.enabled = star1;
        star2Img.enabled = star2;
        star3Img.enabled = star3;
    }

    /// <summary>
    /// Hides the lock overlay and turns on clicks; nothing here locks a level again.
    /// </summary>
    public void UnlockLevel()
    {
        lockImg.gameObject.SetActive(false);
        levelBtn.interactable = true;
    }
}

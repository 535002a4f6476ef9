/*
 * One level button of a level group (LevelItemManager): its number, lock and stars; a click on an
 * unlocked level plays it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelIconItem : MonoBehaviour
{
    int level;
    bool isUnlock;
    Text levelText;
    GameObject lockObj;
    GameObject[] stars = new GameObject[3];

    /// <summary>
    /// The prefab must have children "Text", "Lock" and "Stars/Star1" to "Stars/Star3", found by
    /// these paths.
    /// </summary>
    private void Awake()
    {
        levelText = transform.Find("Text").GetComponent<Text>();
        lockObj = transform.Find("Lock").gameObject;
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i] = transform.Find("Stars/Star" + (i + 1)).gameObject;
        }
    }

    public void SetLevel(int level)
    {
        this.level = level;
        // Levels are 0-based here but shown 1-based: level 0 reads "1".
        levelText.text = (level + 1).ToString();
    }

    public void SetUnLock(bool isUnlock)
    {
        this.isUnlock = isUnlock;
        lockObj.SetActive(!isUnlock);
    }

    public void SetStarNum(int star)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            // Shows the first star stars. For example, 2 lights Star1 and Star2 and hides Star3; 0
            // hides all three.
            stars[i].SetActive(i < star);
        }
    }

    public void Click()
    {
        // isUnlock starts false, so a click before SetUnLock(true) does nothing.
        if (isUnlock)
        {
            LevelItemManager.Instance.LevelButtonClick(level);
        }
    }
}

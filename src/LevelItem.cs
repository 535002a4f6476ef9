/*
 * One level button of the level pages (LevelSelectManager): its number, lock and stars; a click on
 * an unlocked level plays it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour
{
    int level;
    bool isUnlock;
    Text levelText;
    GameObject lockObj;
    GameObject[] stars = new GameObject[3];

    private void Awake()
    {
        levelText = transform.Find("Text").GetComponent<Text>();
        lockObj = transform.Find("Lock").gameObject;
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i] = transform.Find("Stars/Star" + (i + 1)).gameObject;
        }
    }

    public void SetData(int level, bool isUnlock, int star)
    {
        this.level = level;
        this.isUnlock = isUnlock;
        levelText.text = (level + 1).ToString();
        lockObj.SetActive(!isUnlock);
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < star);
        }
    }

    public void Click()
    {
        if (isUnlock)
        {
            LevelSelectManager.Instance.ButtonClick(level);
        }
    }
}

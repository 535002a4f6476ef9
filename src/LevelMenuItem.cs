/*
 * Drives one block entry in the level menu. Awake looks up its child objects by name, and the Set
 * methods fill in the title, star counts, lock state and selection. Click forwards the entry's
 * index to LevelItemManager.MenuButtonClick when it is unlocked. LevelItemManager.InitLevel calls
 * the setters right after instantiating the prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelMenuItem : MonoBehaviour
{
    bool isUnlock;
    GameObject unlockBG;
    GameObject lockBG;
    GameObject cupSprite;
    Text titleText;
    Text starText;
    GameObject lockPanel;
    Text unlockStarText;
    GameObject checkSprite;
    int index;
    int startLevel;
    int endLevel;
    int starNum;
    int totalNum;

    private void Awake()
    {
        // The prefab must contain children named BG, BGLock, CupSprite, Check, Title, StarNum,
        // Lock and Lock/StarNum; if one is missing, Find returns null and this throws.
        unlockBG = transform.Find("BG").gameObject;
        lockBG = transform.Find("BGLock").gameObject;
        cupSprite = transform.Find("CupSprite").gameObject;
        checkSprite = transform.Find("Check").gameObject;
        titleText = transform.Find("Title").GetComponent<Text>();
        starText = transform.Find("StarNum").GetComponent<Text>();
        lockPanel = transform.Find("Lock").gameObject;
        unlockStarText = transform.Find("Lock/StarNum").GetComponent<Text>();
    }

    public void SetUnLock(bool isUnlock)
    {
        // Stored so Click can ignore taps on locked entries.
        this.isUnlock = isUnlock;
        cupSprite.SetActive(isUnlock);
        unlockBG.SetActive(isUnlock);
        lockBG.SetActive(!isUnlock);
        lockPanel.SetActive(!isUnlock);
    }
    public void SetSelect(bool select) {
        checkSprite.SetActive(select);
    }

    public void SetIndex(int index)
    {
        this.index = index;
    }
    public void SetLevel(int start,int end)
    {
        startLevel = start;
        endLevel = end;
        titleText.text = string.Format("{0} / {1}", startLevel, endLevel);
    }

    public void SetStarNum(int star,int total)
    {
        starNum = star;
        totalNum = total;
        starText.text = string.Format("{0} / {1}", starNum, totalNum);
    }

    /// <summary>
    /// Changes only the text; the lock state itself is set by SetUnLock.
    /// </summary>
    public void SetUnlockStarNum(int star)
    {
        unlockStarText.text = star.ToString();
    }

    public void Click()
    {
        // Clicks on locked entries do nothing.
        if (isUnlock)
        {
            Debug.Log("index  "+index);
            LevelItemManager.Instance.MenuButtonClick(index);
        }
        else
        {
           
        }
    }
}

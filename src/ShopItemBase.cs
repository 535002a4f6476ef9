/*
 * Base view for a shop entry. Awake finds its child buttons, texts and background by path, and the
 * setters switch those objects for price, unlocked, in-use, free-use and selected states. When
 * GameAddSet reports the week pack, the free-use button also takes part in the unlock and in-use
 * states.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemBase : MonoBehaviour {

    protected int index;
    protected bool hasBuy;
    protected bool isUse;
    protected int price;
    protected Text priceText;
    protected Text useText;
    protected GameObject buyButton;
    protected GameObject useButton;
    protected GameObject freeUseButton;
    protected GameObject checkImage;
    Image bgImage;

    protected void Awake()
    {
        // Each path must exist under this object; Find returns null otherwise and the call after
        // it throws.
        priceText = transform.Find("BuyButton/Text").GetComponent<Text>();
        buyButton = transform.Find("BuyButton").gameObject;
        useButton = transform.Find("UseButton").gameObject;
        freeUseButton = transform.Find("FreeUseButton").gameObject;
        checkImage = transform.Find("Check").gameObject;
        useText = transform.Find("UseButton/Text").GetComponent<Text>();
        bgImage = transform.Find("BG").GetComponent<Image>();
    }

    public void SetIndex(int index)
    {
        this.index = index;
    }

    public void SetPrice(int price)
    {
        this.price = price;
        priceText.text = price.ToString();
    }

    public void SetUnlock(bool isUnlock)
    {
        hasBuy = isUnlock;
        buyButton.SetActive(!isUnlock);
        
        // Without the week pack the free-use button is left as it was.
        if (GameAddSet.instance.GetIsWeekPack())
        {//周卡的特殊处理
            freeUseButton.SetActive(GameAddSet.instance.GetIsWeekPack());
        }
        useButton.SetActive(isUnlock);
    }

    public void SetIsUse(bool isUse)
    {
        this.isUse = isUse;
        // With the week pack, the free-use button shows on every entry except the one in use.
        if (GameAddSet.instance.GetIsWeekPack())
        {
            useButton.SetActive(isUse);
            freeUseButton.SetActive(!isUse);
        }
        useText.text = this.isUse ? "正在使用" : "使用";
        checkImage.SetActive(isUse);
    }

    /// <summary>
    /// Overrides SetUnlock's buttons: free use hides both the buy and use buttons.
    /// </summary>
    public void SetFreeUse(bool isFreeUse)
    {
        buyButton.SetActive(!isFreeUse);
        useButton.SetActive(!isFreeUse);
        freeUseButton.SetActive(isFreeUse);
    }

    public void SetSelect(bool isSelect)
    {
        if (isSelect)
        {
            // Sprites load from Resources by path, and SetNativeSize then resizes the image to the
            // loaded sprite.
            bgImage.sprite = Resources.Load<Sprite>("ShopBG/BG_1");
        }
        else
        {
            bgImage.sprite = Resources.Load<Sprite>("ShopBG/BG_0");
        }
        bgImage.SetNativeSize();
    }

}

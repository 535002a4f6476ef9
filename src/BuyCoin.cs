/*
 * Drives the coin shop panel. price and coins are parallel tables read by the button index, so
 * index 2 charges 5 and grants 600 coins, and index 0 is the first-purchase pack. BuyButtonClick
 * sends the price and item name to TJSDKBase.Instance.Pay and, on success, starts PlayEffect, which
 * adds that index's coins through CoinData (stored, counter animated). ShowPanel keeps a one-shot
 * callback: PlayEffect calls it with true, a failed payment calls it with false, and both clear
 * it.
 */
using System.Collections;
using UnityEngine;
public class BuyCoin : MonoBehaviour
{
    public GameObject panel;
    public CoinEffect effect;
    public static BuyCoin Instance;
    public GameObject[] items;
    float[] price = { 6, 1, 5, 10, 20, 30 };
    int[] coins = { 600, 100, 600, 1500, 3600, 5600 };
    public System.Action<bool> action = null;

    void Awake ()
    {
        Instance = this;
        FreshPanel();
    }
    void FreshPanel()
    {
        // Once the pack is bought, its tile is destroyed and nulled so later calls skip it, and
        // tile 5 is shown in its place.
        if (PlayerPrefs.GetInt("BuyFireGift", 0) == 1)
        {
            if (items[0] != null)
            {
                Destroy(items[0]);
                items[0] = null;
            }
            if (!items[5].activeSelf)
            {
                items[5].SetActive(true);
            }
        }
    }
    public void BuyButtonClick(int index)
    {
        Debug.Log("index:"+index);
        string item_name = (index == 0) ? "首充礼包" : coins[index] + "金币";
        TJSDKBase.Instance.Pay(price[index].ToString(), item_name, "购买" + item_name, (success) =>
        {
            if (success)
            {
                StartCoroutine(PlayEffect(index));
            }
            else
            {
                TJSDKBase.Instance.ShowToast("购买失败");
                if (action != null)
                {
                    action(false);
                }
                action = null;
            }
        });
    }
    IEnumerator PlayEffect(int index)
    {
        effect.PlayEffect();
        yield return new WaitForSeconds(0.8f);
        CoinData.Instance.currentCoinNum += coins[index];
        if (index == 0)
        {
            CoinData.Instance.hintNum += 4;
            ShopWater.FreeUnlock(3);
            PlayerPrefs.SetInt("BuyFireGift", 1);
            FreshPanel();
        }
        if (action != null)
        {
            action(true);
        }
        action = null;
        HidePaenl();
    }

    public void ShowPanel(System.Action<bool>act= null)
    {
        action = act;
        panel.SetActive(true);
    }

    public void HidePaenl()
    {
        panel.SetActive(false);
    }
}

/*
 * The pencil shop. Its items (ShopPencelItem) are set up with their index, price and picture; a
 * click uses an owned pencil (every pencil with the week pack) or buys it with coins. Owned pencils
 * are kept in PlayerPrefs under "Pencel_" + index; pencil 0 is owned from the start.
 */
using System.Collections.Generic;
using Five;
using UnityEngine;

public class ShopPencel : SceneSingleton<ShopPencel>
{
    /// <summary>Pencils 0 to 12 (the redeem codes give 11 and 12).</summary>
    public const int PencelCount = 13;

    public ShopPencelItem[] items;
    public int[] prices;
    public Sprite[] sprites;

    void Start()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetIndex(i);
            items[i].SetPrice(prices[i]);
            items[i].SetImage(sprites[i]);
        }
        FreshItems();
    }

    void FreshItems()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetUnlock(IsUnlock(i));
            items[i].SetIsUse(i == LevelData.Instance.pencelIndex);
            items[i].SetSelect(i == LevelData.Instance.pencelIndex);
        }
    }

    public void ButtonClick(int index)
    {
        SoundManger.Instance.PlaySound("Button");
        if (IsUnlock(index) || GameAddSet.instance.GetIsWeekPack())
        {
            LevelData.Instance.pencelIndex = index;
        }
        else if (CoinData.Instance.currentCoinNum >= prices[index])
        {
            CoinData.Instance.currentCoinNum -= prices[index];
            Unlock(index);
            LevelData.Instance.pencelIndex = index;
        }
        else
        {
            TJSDKBase.Instance.ShowToast("金币不足");
        }
        FreshItems();
    }

    public static bool IsUnlock(int index)
    {
        return index == 0 || PlayerPrefs.GetInt("Pencel_" + index, 0) == 1;
    }

    public static void Unlock(int index)
    {
        PlayerPrefs.SetInt("Pencel_" + index, 1);
    }

    /// <summary>Unlocks one pencil not yet owned, chosen at random; none when all are owned.</summary>
    public static void UnlockRandomPencil()
    {
        List<int> locked = new List<int>();
        for (int i = 0; i < PencelCount; i++)
        {
            if (!IsUnlock(i))
            {
                locked.Add(i);
            }
        }
        if (locked.Count > 0)
        {
            Unlock(locked[Random.Range(0, locked.Count)]);
        }
    }
}

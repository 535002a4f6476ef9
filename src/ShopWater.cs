/*
 * The water-colour shop. Its items (ShopWaterItem) are set up with their index, price and colour;
 * a click uses an owned colour (every colour with the week pack) or buys it with coins. Owned
 * colours are kept in PlayerPrefs under "WaterColor_" + index; colour 0 is owned from the start.
 */
using Five;
using UnityEngine;

public class ShopWater : SceneSingleton<ShopWater>
{
    public ShopWaterItem[] items;
    public int[] prices;
    public Color[] colors;

    void Start()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetIndex(i);
            items[i].SetPrice(prices[i]);
            items[i].SetColor(colors[i]);
        }
        FreshItems();
    }

    void FreshItems()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetUnlock(IsUnlock(i));
            items[i].SetIsUse(i == LevelData.Instance.waterColorIndex);
            items[i].SetSelect(i == LevelData.Instance.waterColorIndex);
        }
    }

    public void ButtonClick(int index)
    {
        SoundManger.Instance.PlaySound("Button");
        if (IsUnlock(index) || GameAddSet.instance.GetIsWeekPack())
        {
            LevelData.Instance.waterColorIndex = index;
        }
        else if (CoinData.Instance.currentCoinNum >= prices[index])
        {
            CoinData.Instance.currentCoinNum -= prices[index];
            Unlock(index);
            LevelData.Instance.waterColorIndex = index;
        }
        else
        {
            TJSDKBase.Instance.ShowToast("金币不足");
        }
        FreshItems();
    }

    public static bool IsUnlock(int index)
    {
        return index == 0 || PlayerPrefs.GetInt("WaterColor_" + index, 0) == 1;
    }

    public static void Unlock(int index)
    {
        PlayerPrefs.SetInt("WaterColor_" + index, 1);
    }

    /// <summary>A gift's colour: owned and put in use at once.</summary>
    public static void FreeUnlock(int index)
    {
        Unlock(index);
        LevelData.Instance.waterColorIndex = index;
    }
}

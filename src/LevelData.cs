/*
 * The water game's level progress, kept in PlayerPrefs. "HighestCurrent" holds "highest,current":
 * levels 1 to highest are unlocked (DDTip and GameAddSet raise it to 100 when a player unlocks by ad
 * or payment) and current is the 0-based level the menus chose. A level's stars are kept under
 * "LevelStar_" + index. The colour, look and pencil in use are kept by index.
 */
using UnityEngine;

public class LevelData : Five.Singleton<LevelData>
{
    public const int LevelCount = 450;

    /// <summary>Stars the level in play has earned so far (LevelUIManager sets it, FinishManager shows it).</summary>
    public int currentStarNum;

    protected override void Awake()
    {
        base.Awake();
        if (!PlayerPrefs.HasKey("HighestCurrent"))
        {
            PlayerPrefs.SetString("HighestCurrent", "1,0");
        }
    }

    int GetHighestCurrent(int part)
    {
        string[] parts = PlayerPrefs.GetString("HighestCurrent", "1,0").Split(',');
        return int.Parse(parts[part]);
    }

    public int currentLevel
    {
        get { return GetHighestCurrent(1); }
        set { PlayerPrefs.SetString("HighestCurrent", GetHighestCurrent(0) + "," + value); }
    }

    public int currentShowLevel
    {
        get { return currentLevel + 1; }
    }

    public int[] unlockArr
    {
        get
        {
            int highest = GetHighestCurrent(0);
            int[] arr = new int[LevelCount];
            for (int i = 0; i < LevelCount; i++)
            {
                arr[i] = i < highest ? 1 : 0;
            }
            return arr;
        }
    }

    public int[] starArr
    {
        get
        {
            int[] arr = new int[LevelCount];
            for (int i = 0; i < LevelCount; i++)
            {
                arr[i] = PlayerPrefs.GetInt("LevelStar_" + i, 0);
            }
            return arr;
        }
    }

    public int totalStar
    {
        get
        {
            int total = 0;
            foreach (int star in starArr)
            {
                total += star;
            }
            return total;
        }
    }

    public int maxStar
    {
        get { return LevelCount * 3; }
    }

    /// <summary>The ink the level in play allows: its Metadata piece's ink.</summary>
    public float GetInk()
    {
        return FindObjectOfType<Metadata>().data.ink;
    }

    /// <summary>No banner cool-down is kept: a screen may show the banner whenever it opens.</summary>
    public bool CheckBannerCDTime()
    {
        return true;
    }

    public int waterColorIndex
    {
        get { return PlayerPrefs.GetInt("WaterColorIndex", 0); }
        set { PlayerPrefs.SetInt("WaterColorIndex", value); }
    }

    public int lookIndex
    {
        get { return PlayerPrefs.GetInt("LookIndex", 0); }
        set { PlayerPrefs.SetInt("LookIndex", value); }
    }

    public int pencelIndex
    {
        get { return PlayerPrefs.GetInt("PencelIndex", 0); }
        set { PlayerPrefs.SetInt("PencelIndex", value); }
    }
}

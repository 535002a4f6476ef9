/*
 * Handles the redeem-code panel. ExchangeGift checks the typed code's length and prefix, parses
 * the numeric remainder and checks it against a per-prefix range. If the matching one-time gift
 * flag is unset, it grants coins, hints or a pencil skin, sets the flag and may show an ad. Each
 * flag is a static property persisted in PlayerPrefs as a "True"/"False" string, so a gift stays
 * claimed across sessions. ShowExtraAd limits the post-redeem ad by a shared cooldown timer, and
 * Cancel closes the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Duihuanma : MonoBehaviour
{
    public Button GiftPanelBackBtn; //返回按钮
    public Button ConfirmBtn;       //确定兑换按钮
    public InputField Input;        //兑换码输入框
    public StartView startView;
    public Text TipText;            //兑换提示文字
    public GameObject panel;
    public bool isGet;
    /// <summary>
    /// Seconds that must pass, as measured by AdsTimeManager under REDEEM_KEY, before another
    /// post-redeem ad may show.
    /// </summary>
    public const int REDEEM_CD = 10; //礼包码兑换10s后，弹出广告
    public const string REDEEM_KEY = "Redeem";
    void Start()
    {

    }

    /// <summary>
    /// 转整数
    /// </summary>
    /// <param name="value">值</param>
    /// <param name="defaultValue">默认值</param>
    /// <returns></returns>
    public static int IntParse(string value, int defaultValue = 0)
    {
        // Null or empty returns the default at once. Whitespace-only text trims to empty and fails
        // TryParse, so it gets the same default, as does any non-integer or out-of-int-range text;
        // e.g. " 42 " gives 42 and "4a" gives 0.
        if (string.IsNullOrEmpty(value))
        {
            return defaultValue;
        }

        value = value.Trim();

        int re;
        if (int.TryParse(value, out re))
        {
            return re;
        }

        return defaultValue;
    }

    public void Show()
    {
        panel.SetActive(true);
        // Clears any message left from an earlier attempt.
        TipText.text = string.Empty;
    }
    public void Cancel()
    {
        panel.SetActive(false);
        // When isGet is set, it is cleared first and the scene fades back to Start.
        if (isGet)
        {
            isGet = false;
            FadeManager.Instance.JumpScene("Start", 0.5f);
        }

        // An ad shows on every close unless GetIsWeekPack reports true, regardless of the redeem
        // cooldown.
        if (!GameAddSet.instance.GetIsWeekPack())
        {
            TJAds.Param param = new TJAds.Param();
            TJAds.ShowNormal(param);
        }
    }

    //输入兑换码，兑换对应礼包（一次性）
    public void ExchangeGift()
    {
        Debug.Log("输入的值是：" + Input.text);
        string str;
        int _num = 0;
        string _numstr = Input.text; //存取原始兑换码
        var _text = Input.text;
        // Only empty input or exactly 10 characters passes; any other length stops here with the
        // error message, before any prefix matching.
        if (string.IsNullOrEmpty(_text) || _text.Length == 10) { }
        else
        {
            TipText.text = "输入兑换码错误";
            return;
        }
        // Empty input passes the length check, so it is answered here.
        if (string.IsNullOrEmpty(Input.text))
        {
            TipText.text = "请输入兑换码";
        }
        //兑换礼包
        else if (_text.StartsWith("ASBYX"))
        {
            int _200left, _200right;  //表示随机生成的数字
            _200left = 1;
            _200right = 8000;
            // Replace removes every occurrence of the prefix from the raw text, and IntParse maps
            // a non-numeric remainder to 0, which lies outside the range starting at 1. For
            // example, "ASBYX00123" leaves "00123", which parses to 123 and is accepted.
            str = _numstr.Replace("ASBYX", string.Empty);
            _num = IntParse(str, 0);


            // A number outside the range writes no message, so TipText keeps whatever it showed
            // before.
            if (_num >= _200left && _num <= _200right)
            {
                // The flag is kept per gift, not per code, so any second valid code with this
                // prefix is refused.
                if (HasGive_200_CoinGift)
                {
                    TipText.text = "您已兑换过此礼包";
                }
                else
                {
                    TipText.text = "200金币兑换成功";//提示兑换成功
                    // Coins are granted before the flag is saved; ShowExtraAd runs last.
                    CoinData.Instance.currentCoinNum = CoinData.Instance.currentCoinNum + 200;//发送金币
                    TJGsa.Bonus(new TJGsa.Param() { coin = 200, source = 2 }); //统计金币
                    HasGive_200_CoinGift = true;
                    ShowExtraAd();
                }
            }
        }

        //兑换礼包
        else if (_text.StartsWith("BSBYX"))
        {
            int _300left, _300right;  //表示随机生成的数字
            _300left = 1;
            _300right = 10000;
            str = _numstr.Replace("BSBYX", string.Empty);
            _num = IntParse(str, 0);
            if (_num >= _300left && _num <= _300right)
            {
                if (HasGive_300_CoinGift)
                {
                    TipText.text = "您已兑换过此礼包";
                }
                else
                {
                    TipText.text = "300金币兑换成功";//提示兑换成功
                    CoinData.Instance.currentCoinNum = CoinData.Instance.currentCoinNum + 300;//发送金币
                    HasGive_300_CoinGift = true;
                    TJGsa.Bonus(new TJGsa.Param() { coin = 300, source = 2 }); //统计金币
                    ShowExtraAd();
                }
            }
        }

        else if (_text.StartsWith("CSBYX"))
        {
            int _4left, _4right;  //表示随机生成的数字
            _4left = 1;
            _4right = 8000;
            str = _numstr.Replace("CSBYX", string.Empty);
            _num = IntParse(str, 0);
            if (_num >= _4left && _num <= _4right)
            {
                if (HasGive_4_HintGift)
                {
                    TipText.text = "您已兑换过此礼包";
                }
                else
                {
                    TipText.text = "4个提示兑换成功";//提示兑换成功
                    // Grants hints instead of coins, and no TJGsa bonus is recorded for this gift.
                    CoinData.Instance.hintNum = CoinData.Instance.hintNum + 4;//发送提示
                    HasGive_4_HintGift = true;
                    ShowExtraAd();
                }
            }
        }

        else if (_text.StartsWith("ASDSB"))
        {
            int _12left, _12right;  //表示随机生成的数字
            _12left = 1;
            _12right = 10000;
            str = _numstr.Replace("ASDSB", string.Empty);
            _num = IntParse(str, 0);
            if (_num >= _12left && _num <= _12right)
            {
                if (HasGive_12_PencilGift)
                {
                    TipText.text = "您已兑换过此礼包";
                }
                else
                {
                    TipText.text = "铅笔皮肤，300金币兑换成功";//提示兑换成功
                    // Unlocks pencil skin 12 in addition to the 300 coins.
                    ShopPencel.Unlock(12);
                    CoinData.Instance.currentCoinNum = CoinData.Instance.currentCoinNum + 300;//发送金币
                    HasGive_12_PencilGift = true;
                    TJGsa.Bonus(new TJGsa.Param() { coin = 300, source = 2 }); //统计金币
                    ShowExtraAd();
                }
            }
        }

        else if (_text.StartsWith("BSDSB"))
        {
            int _11left, _11right;  //表示随机生成的数字
            _11left = 1;
            _11right = 10000;
            str = _numstr.Replace("BSDSB", string.Empty);
            _num = IntParse(str, 0);
            if (_num >= _11left && _num <= _11right)
            {
                if (HasGive_11_PencilGift)
                {
                    TipText.text = "您已兑换过此礼包";
                }
                else
                {
                    TipText.text = "铅笔皮肤，300金币兑换成功";//提示兑换成功
                    ShopPencel.Unlock(11);
                    CoinData.Instance.currentCoinNum = CoinData.Instance.currentCoinNum + 300;//发送金币
                    TJGsa.Bonus(new TJGsa.Param() { coin = 300, source = 2 }); //统计金币
                    HasGive_11_PencilGift = true;
                    ShowExtraAd();
                }
            }
        }

        else if (_text.StartsWith("DSBYX"))
        {
            int _500left, _500right;  //表示随机生成的数字
            _500left = 1;
            _500right = 5000;
            str = _numstr.Replace("DSBYX", string.Empty);
            _num = IntParse(str, 0);
            if (_num >= _500left && _num <= _500right)
            {
                if (HasGive_500_CoinGift)
                {
                    TipText.text = "您已兑换过此礼包";
                }
                else
                {
                    TipText.text = "500金币兑换成功";//提示兑换成功
                    CoinData.Instance.currentCoinNum = CoinData.Instance.currentCoinNum + 500;//发送金币
                    TJGsa.Bonus(new TJGsa.Param() { source = 2, coin = 500 }); //统计金币
                    HasGive_500_CoinGift = true;
                    ShowExtraAd();
                }
            }
        }
        else
        {
            // Reached by text of length 10 that starts with none of the known prefixes.
            TipText.text = "输入兑换码错误";
        }
    }

    /// <summary>
    /// If the cooldown has not run out, it returns without restarting the timer. Otherwise it shows
    /// the ad unless the week pack is active and restarts the timer either way, so post-redeem ads
    /// come at least REDEEM_CD seconds apart.
    /// </summary>
    private void ShowExtraAd()
    {
        if (!AdsTimeManager.instance.CdOver(REDEEM_KEY, REDEEM_CD))
        {
            return;
        }
        if (!GameAddSet.instance.GetIsWeekPack())
        {
            TJAds.Param param = new TJAds.Param();
            TJAds.ShowNormal(param);
        }
        AdsTimeManager.instance.SetTimer(REDEEM_KEY);
    }
    /// <summary>
    /// 是否已经领取过200金币礼包
    /// </summary>
    public static bool HasGive_200_CoinGift
    {
        set
        {
            PlayerPrefs.SetString("HasGive_200_CoinGift", value.ToString());  //将一个string写入Pre
            Debug.Log("HasGive_200_CoinGift");
        }

        // The default bool.FalseString makes an unset key read as false; the setter stores
        // value.ToString(), which bool.Parse reads back.
        get { return bool.Parse(PlayerPrefs.GetString("HasGive_200_CoinGift", bool.FalseString)); }  //读取string字符串，由HasGive_CoinGift变量决定（存储为true/false）
    }

    public static bool HasGive_300_CoinGift
    {
        set
        {
            PlayerPrefs.SetString("HasGive_300_CoinGift", value.ToString());  //将一个string写入Pre
            Debug.Log("HasGive_300_CoinGift");
        }

        get { return bool.Parse(PlayerPrefs.GetString("HasGive_300_CoinGift", bool.FalseString)); }  //读取string字符串，由HasGive_CoinGift变量决定（存储为true/false）
    }

    public static bool HasGive_4_HintGift
    {
        set
        {
            PlayerPrefs.SetString("HasGive_4_HintGift", value.ToString());  //将一个string写入Pre
            Debug.Log("HasGive_4_HintGift");
        }

        get { return bool.Parse(PlayerPrefs.GetString("HasGive_4_HintGift", bool.FalseString)); }  //读取string字符串，由HasGive_CoinGift变量决定（存储为true/false）
    }

    public static bool HasGive_500_CoinGift
    {
        set
        {
            PlayerPrefs.SetString("HasGive_500_CoinGift", value.ToString());  //将一个string写入Pre
            Debug.Log("HasGive_500_CoinGift");
        }

        get { return bool.Parse(PlayerPrefs.GetString("HasGive_500_CoinGift", bool.FalseString)); }  //读取string字符串，由HasGive_CoinGift变量决定（存储为true/false）
    }
    /// <summary>
    /// 是否已经领取过1个提示礼包
    /// </summary>
    public static bool HasGive_1_HintGift
    {
        set
        {
            PlayerPrefs.SetString("HasGive_1_HintGift", value.ToString());  //将一个string写入Pre
            Debug.Log("HasGive_1_HintGift");
        }

        get { return bool.Parse(PlayerPrefs.GetString("HasGive_1_HintGift", bool.FalseString)); }  //读取string字符串，由HasGive_CoinGift变量决定（存储为true/false）
    }

    public static bool HasGive_12_PencilGift
    {
        set
        {
            // Unlike the coin and hint flags, no log line is written on set.
            PlayerPrefs.SetString("HasGive_12_PencilGift", value.ToString());
        }

        get { return bool.Parse(PlayerPrefs.GetString("HasGive_12_PencilGift", bool.FalseString)); }
    }

    public static bool HasGive_11_PencilGift
    {
        set
        {
            PlayerPrefs.SetString("HasGive_11_PencilGift", value.ToString());
        }

        get { return bool.Parse(PlayerPrefs.GetString("HasGive_11_PencilGift", bool.FalseString)); }
    }
}

/*
 * These tests cover the water game's screens, each built from one component on a blank object
 * rather than from a real scene. World resets the host and clears CoinData's two static events so
 * earlier subscribers do not fire. It then creates GameAddSet and registers five scene names as
 * empty scenes, so scene changes can be checked through the active scene's name. Make switches the
 * object off, runs the optional setup, then switches it on, so the setup values are in place when
 * the component first wakes. Paid items and ads are not available here, so purchase tests expect
 * failure toasts and then fire the stored IAP callback by hand. Each test ends with Fx.NoErrors.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VELMENEX.DevKit;
using Water;
using Xunit;

public class WaterTests
{
    // A world holding the water game's DontDestroyOnLoad GameAddSet (ads off, no toasts yet), and
    // the water scenes registered (each an empty scene here).
    static void World()
    {
        Fx.Reset();
        // The events are static, so handlers left over from a previous test's objects would
        // otherwise still be attached.
        CoinData.CoinChangeEvent = null;
        CoinData.HintChangeEvent = null;
        new GameObject("GameAddSet").AddComponent<GameAddSet>();
        foreach (string scene in new[] { "Start", "Game", "Level", "Pay", "Shop" })
        {
            // Each scene's setup is empty, so loading one only changes SceneManager's active scene
            // name.
            UnityHost.RegisterScene(scene, () => { });
        }
    }

    // The screen's component on a blank scene object (its serialized fields get blank children);
    // setup runs before Awake, as the scene's serialized values would.
    static T Make<T>(Action<T> setup = null, Transform parent = null) where T : Component
    {
        // The child looked up is named after the type, plus the parent's child count when a parent
        // is given. A null parent makes that count null, which concatenates as an empty string.
        // For example, Make<PayItem>(…, vipHome) with two children already there looks up
        // PayItem2, while Make<CoinChange>() looks up CoinChange under a new Canvas object.
        GameObject go = (parent ?? new GameObject("Canvas").transform).Find(typeof(T).Name + parent?.childCount).gameObject;
        go.SetActive(false);
        T c = go.GetComponent<T>();
        setup?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    static CoinEffect Effect()
    {
        // The coin effect gets empty sprite and start-position arrays.
        return Make<CoinEffect>(e => { e.coinSprites = new Transform[0]; e.firstPositons = new Vector3[0]; });
    }

    static Transform[] Marks(int n)
    {
        Transform[] marks = new Transform[n];
        for (int i = 0; i < n; i++)
        {
            marks[i] = new GameObject("Mark" + i).transform;
            // The marks start inactive, so a test can tell which ones the screen switched on, such
            // as stars earned or ink stars kept.
            marks[i].gameObject.SetActive(false);
        }
        return marks;
    }

    static void AssertScene(string name)
    {
        // Half a second covers the fade used by the scene jumps in these tests before the active
        // scene name is compared.
        UnityHost.Step(0.5f);
        Assert.Equal(name, SceneManager.GetActiveScene().name);
    }

    static string Toast()
    {
        // Returns the newest toast; it throws if no toast has been shown yet.
        return TJSDKBase.Toasts[TJSDKBase.Toasts.Count - 1];
    }

    [Fact]
    public void B1_RestorePurchases()
    {
        Fx.Reset();
        TJAds.freeAd = true;
        PlayerPrefs.SetInt("VipType", 7);
        // The start time is 7.1 days ago. VipRules shows that 6.9 days keeps the VIP, so at this
        // age GameAddSet's first frame removes VipType, clears the week pack and turns freeAd off.
        PlayerPrefs.SetString("StartTime", DateTime.Now.AddDays(-7.1).ToString());
        PlayerPrefs.SetString("WeekPack", "True");
        new GameObject("GameAddSet").AddComponent<GameAddSet>();
        UnityHost.Frame();
        Assert.False(PlayerPrefs.HasKey("VipType"));
        Assert.False(GameAddSet.instance.GetIsWeekPack());
        Assert.False(TJAds.freeAd);
        Assert.Equal(0, CoinData.Instance.currentCoinNum);
        Fx.NoErrors();
    }

    [Fact]
    public void B2_CoinsAndHints()
    {
        World();
        CoinChange coins = Make<CoinChange>();
        HintChange hints = Make<HintChange>();
        UnityHost.Frame();
        CoinData.Instance.currentCoinNum += 120;
        CoinData.Instance.hintNum += 2;
        // The coin label counts up: after 0.4 seconds it is strictly between 0 and 120, and by 1.2
        // seconds it reads 120. The pref is written under currentCoinNum, and hints under HintNum.
        UnityHost.Step(0.4f);
        Assert.InRange(int.Parse(coins.coinNumText.text), 1, 119);
        UnityHost.Step(0.8f);
        Assert.Equal("120", coins.coinNumText.text);
        Assert.Equal("2", hints.hintNumText.text);
        Assert.Equal(120, PlayerPrefs.GetInt("currentCoinNum"));
        Assert.Equal(2, PlayerPrefs.GetInt("HintNum"));
        Fx.NoErrors();
    }

    static SignInPanel SignPanel()
    {
        return Make<SignInPanel>(p =>
        {
            p.transform.Find("Sign/Text");
            // The sign-in panel gets a real CoinEffect object for its reward animation.
            p.coinEffect = Effect().gameObject;
        });
    }

    [Fact]
    public void B3_DailySignIn()
    {
        World();
        SignInPanel panel = SignPanel();
        // SignIn(2) needs an ad. With ads off it only shows the no-ad toast and pays nothing.
        panel.SignIn(2);
        Assert.Equal("暂无广告", Toast());
        Assert.Equal(0, CoinData.Instance.currentCoinNum);
        panel.SignIn(1);
        // Signing in twice on the same day pays the day-one reward of 15 only once and stores
        // SignDay as 1.
        panel.SignIn(1);
        Assert.Equal(15, CoinData.Instance.currentCoinNum);
        Assert.Equal(1, PlayerPrefs.GetInt("SignDay"));
        Assert.True(panel.transform.Find("1/HasGet").gameObject.activeSelf);
        Assert.Equal("已领取", panel.transform.Find("Sign/Text").GetComponent<Text>().text);
        panel.CloseSign();
        UnityHost.Step(0.3f);
        Assert.False(panel.gameObject.activeSelf);
        Fx.NoErrors();
    }

    static DailyReward Reward()
    {
        return Make<DailyReward>(r => r.coinEffect = Effect());
    }

    [Fact]
    public void B4_VipDailyReward()
    {
        World();
        Make<FadeManager>();
        PlayerPrefs.SetInt("VipType", 3);
        CoinData.Instance.StartTime = DateTime.Now;
        DailyReward reward = Reward();
        // VipType 3 with a fresh start time offers 100 coins, and claiming it also adds one hint.
        reward.ShowDailyRewardPanel();
        Assert.Equal("X 100", reward.coinNum.text);
        reward.GetAward();
        UnityHost.Frame();
        Assert.Equal(100, CoinData.Instance.currentCoinNum);
        Assert.Equal(1, CoinData.Instance.hintNum);
        Assert.StartsWith("距离下次领取奖励剩余", reward.leftTime.text);
        // Reopening right after a claim shows alreadyGet instead of get, with a countdown in
        // leftTime.
        reward.ShowDailyRewardPanel();
        Assert.False(reward.get.gameObject.activeSelf);
        Assert.True(reward.alreadyGet.gameObject.activeSelf);

        PlayerPrefs.DeleteKey("VipType");
        // Without VipType, GetAward sets PayType to 2 and sends the player to the Pay scene, with
        // no coins granted.
        reward.GetAward();
        Assert.Equal(2, CoinData.Instance.PayType);
        AssertScene("Pay");
        Assert.Equal(100, CoinData.Instance.currentCoinNum);
        Fx.NoErrors();
    }

    [Fact]
    public void B5_DailyOffer()
    {
        World();
        DailyPay pay = Make<DailyPay>();
        pay.ShowDailyPay();
        Assert.True(pay.panel.activeSelf);
        Assert.False(pay.tip.activeSelf);
        pay.Buy();
        Assert.Equal("支付失败", Toast());
        Assert.Equal(0, CoinData.Instance.currentCoinNum);
        pay.Close();
        // After Close, a second ShowDailyPay leaves the panel hidden.
        pay.ShowDailyPay();
        Assert.False(pay.panel.activeSelf);
        Fx.NoErrors();
    }

    [Fact]
    public void B6_PayScreen()
    {
        World();
        Make<FadeManager>();
        // PayType 3 opens the pay view on tab index 2; the same mapping is seen in DailyReward,
        // where PayType 2 was set.
        CoinData.Instance.PayType = 3;
        // A FirstPay_ pref of False for the item named Coin0 keeps that item's first-pay banner
        // hidden.
        PlayerPrefs.SetString("FirstPay_Coin0", "False");
        PayItem item = null;
        PayView view = Make<PayView>(v =>
        {
            for (int i = 0; i < 3; i++)
            {
                v.paytypes.Add(v.transform.Find("Type" + i).gameObject);
                v.typeBtns.Add(v.transform.Find("Tabs/" + i).gameObject.AddComponent<Button>());
            }
            // The PayItem is built under moneyHome before the view wakes and is renamed Coin0, the
            // name the FirstPay_ key above refers to.
            item = Make<PayItem>(p => { p.type = PayType.Money; p.price = "6"; p.dsc = "300金币"; }, v.moneyHome.transform);
            item.gameObject.name = "Coin0";
        });
        Assert.True(view.paytypes[2].activeSelf);
        Assert.False(view.paytypes[0].activeSelf);
        Assert.False(item.firstPayBanner.activeSelf);
        // Clicking a tab shows its page and hides the one shown before.
        view.OnTypeBtnClick(view.typeBtns[1]);
        Assert.True(view.paytypes[1].activeSelf);
        Assert.False(view.paytypes[2].activeSelf);
        view.Pay(item.transform.Find("Coin0").gameObject.AddComponent<Button>());
        Assert.Equal("购买失败", Toast());
        Assert.Equal(0, CoinData.Instance.currentCoinNum);
        // Escape on the pay view returns to the Start scene.
        UnityHost.KeyDown(KeyCode.Escape);
        AssertScene("Start");
        Fx.NoErrors();
    }

    [Fact]
    public void B7_PackWindows()
    {
        World();
        PackWindow pack = Make<PackWindow>();
        pack.Close();
        pack.ShowPackWindow();
        UnityHost.Step(0.6f);
        Assert.Equal(Vector3.one, pack.transform.localScale);
        pack.GamePay();
        Assert.Equal("支付失败", Toast());
        pack.Close();
        // Close on the pack window sets its CanvasGroup alpha to 0.
        Assert.Equal(0f, pack.GetComponent<CanvasGroup>().alpha);

        StartView start = Make<StartView>();
        GameObject wenkBtn = start.transform.Find("wenkBtn").gameObject;
        WenkPack week = Make<WenkPack>();
        Assert.False(week.transform.Find("romaveAdsGO").gameObject.activeSelf);
        UnityHost.Click(week.transform.Find("buyBtn").gameObject);
        Assert.Equal("购买失败", Toast());
        Assert.False(GameAddSet.instance.GetIsWeekPack());
        // The host keeps the last IAP request. Firing its callback with the reward event makes the
        // week pack active, sets VipType to 7, and hides both the start view's wenkBtn and the
        // pack window.
        TJIap.Last.cbi.Invoke(VELMENEX.DevKit.EventType.发放奖励);
        Assert.True(GameAddSet.instance.GetIsWeekPack());
        Assert.Equal(7, PlayerPrefs.GetInt("VipType"));
        Assert.False(wenkBtn.activeSelf);
        Assert.False(week.gameObject.activeSelf);
        Fx.NoErrors();
    }

    [Fact]
    public void B8_BuyCoins()
    {
        World();
        BuyCoin shop = Make<BuyCoin>();
        bool? paid = null;
        shop.ShowPanel(ok => paid = ok);
        Assert.True(shop.panel.activeSelf);
        shop.BuyButtonClick(2);
        Assert.Equal("购买失败", Toast());
        // A failed purchase shows the failure toast and calls the ShowPanel callback with false.
        Assert.False(paid);
        Assert.Equal(0, CoinData.Instance.currentCoinNum);
        shop.HidePaenl();
        Assert.False(shop.panel.activeSelf);
        Fx.NoErrors();
    }

    [Fact]
    public void B9_LockedLevelPrompt()
    {
        World();
        // The saved progress string 20,20 decides the current level that the unlock below ends on.
        PlayerPrefs.SetString("HighestCurrent", "20,20");
        DDTip tip = Make<DDTip>(t =>
        {
            for (int i = 0; i < 3; i++)
            {
                t.ADUnlockBtn.transform.Find("Times" + i);
            }
        });
        tip.ShowTip();
        UnityHost.Step(0.6f);
        Assert.Equal(1f, tip.GetComponent<CanvasGroup>().alpha);
        // With ads off, the ad-unlock button is hidden, though its first Times child stays active.
        Assert.False(tip.ADUnlockBtn.activeSelf);
        Assert.True(tip.ADUnlockBtn.transform.GetChild(0).gameObject.activeSelf);
        tip.ADUnlock();
        Assert.Equal("暂无广告", Toast());
        tip.Unlock();
        Assert.Equal("支付失败", Toast());
        // Before the callback fires, the failed purchase unlocks nothing.
        Assert.Equal(0, LevelData.Instance.unlockArr[20]);
        TJIap.Last.cbi.Invoke(VELMENEX.DevKit.EventType.发放奖励);
        Assert.Equal("支付成功", Toast());
        // A successful unlock marks every entry up to index 99 and none from index 100. It keeps
        // currentLevel at 20 and shrinks the tip to scale zero.
        Assert.Equal(1, LevelData.Instance.unlockArr[99]);
        Assert.Equal(0, LevelData.Instance.unlockArr[100]);
        Assert.Equal(20, LevelData.Instance.currentLevel);
        Assert.Equal(Vector3.zero, tip.transform.localScale);

        DDUnlockTip hint = Make<DDUnlockTip>();
        hint.ShowUnlockTip();
        UnityHost.Step(0.6f);
        // Showing the unlock tip stores FirstUnlockTip as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("FirstUnlockTip"));
        hint.Close();
        UnityHost.Step(0.6f);
        Assert.False(hint.gameObject.activeSelf);
        Fx.NoErrors();
    }

    static string Redeem(Duihuanma redeem, string code)
    {
        // The code is written into the input field, the exchange runs, and the resulting tip is
        // returned.
        redeem.Input.text = code;
        redeem.ExchangeGift();
        return redeem.TipText.text;
    }

    [Fact]
    public void B10_Redeem()
    {
        World();
        Duihuanma redeem = Make<Duihuanma>();
        redeem.Show();
        Assert.True(redeem.panel.activeSelf);
        Assert.Equal("200金币兑换成功", Redeem(redeem, "ASBYX00042"));
        // A second ASBYX code is refused once one has been used, and the coins stay at 200.
        Assert.Equal("您已兑换过此礼包", Redeem(redeem, "ASBYX00043"));
        Assert.Equal(200, CoinData.Instance.currentCoinNum);
        Assert.True(PlayerPrefs.HasKey(Duihuanma.REDEEM_KEY));
        redeem.Cancel();
        Assert.False(redeem.panel.activeSelf);
        Fx.NoErrors();
    }

    [Fact]
    public void B11_SoundSetting()
    {
        World();
        SettingView setting = Make<SettingView>();
        setting.ShowSetting();
        Assert.True(setting.soundOnIcon.activeSelf);
        Assert.False(setting.soundOffIcon.activeSelf);
        setting.SoundSwitch();
        // SoundSwitch flips between 0 and 1. It stores the value in SoundVolume, applies it to the
        // sound source and swaps the icons.
        Assert.Equal(0f, PlayerPrefs.GetFloat("SoundVolume"));
        Assert.Equal(0f, SoundManger.Instance.soundAudioSource.volume);
        Assert.True(setting.soundOffIcon.activeSelf);
        setting.SoundSwitch();
        Assert.Equal(1f, PlayerPrefs.GetFloat("SoundVolume"));
        Assert.True(setting.soundOnIcon.activeSelf);
        setting.Close();
        Assert.Equal(Vector3.zero, setting.transform.localScale);
        Fx.NoErrors();
    }

    [Fact]
    public void B12_PauseView()
    {
        World();
        // Ads are on only while the pause view is shown and its delayed ad runs, and they are
        // switched off again before Close.
        TJCfg.adOpen = true;
        PauseView pause = Make<PauseView>();
        pause.ShowPause();
        UnityHost.Step(0.6f);
        // After 0.6 seconds the pause view has stopped game time. Within 4.1 more seconds it sends
        // the ztcp event and requests an insert ad, and Close sets timeScale back to 1.
        Assert.Equal(0f, Time.timeScale);
        UnityHost.Step(4.1f);
        TJCfg.adOpen = false;
        Assert.Contains("Event ztcp", TJGsa.Events);
        Assert.Contains("TJAds.ShowNormal: no ad", UnityHost.Log);
        pause.Close();
        Assert.Equal(1f, Time.timeScale);
        Fx.NoErrors();
    }

    [Fact]
    public void B13_LevelMenu()
    {
        World();
        Make<FadeManager>();
        PlayerPrefs.SetString("HighestCurrent", "12,0");
        PlayerPrefs.SetInt("LevelStar_0", 3);
        PlayerPrefs.SetInt("LevelStar_11", 2);
        LevelItemManager menu = Make<LevelItemManager>(m =>
        {
            m.levelMenuPre = Resources.Load<GameObject>("UI/LevelMenuItem");
            m.levelItemPre = Resources.Load<GameObject>("UI/LevelIconItem");
            m.slider = Make<SliderControl>();
        });
        UnityHost.Frame();
        Assert.Equal(45, menu.levelMenuParent.childCount);
        // 45 menu groups of 10 levels, at 3 stars each, give the 1350 total. The stars saved are 3
        // on level 0 and 2 on level 11, which gives 5.
        Assert.Equal("5 / 1350", menu.starNumText.text);
        Transform group2 = menu.levelMenuParent.GetChild(1);
        // Group 2 covers levels 10 to 19, so it holds level 11's two stars out of 30. It is
        // unlocked, while group 3 is locked.
        Assert.Equal("2 / 30", group2.Find("StarNum").GetComponent<Text>().text);
        Assert.False(group2.Find("Lock").gameObject.activeSelf);
        Assert.True(menu.levelMenuParent.GetChild(2).Find("Lock").gameObject.activeSelf);
        group2.GetComponent<LevelMenuItem>().Click();
        Assert.Equal(10, menu.levelItemParent.childCount);
        Assert.Equal("2 / 10", menu.levelItemParentProgressText.text);
        // Level 11 is open with two of three stars lit, and level 12 is locked. The saved progress
        // string here is 12,0.
        Assert.False(menu.levelItemParent.Find("Level_11/Lock").gameObject.activeSelf);
        Assert.True(menu.levelItemParent.Find("Level_11/Stars/Star2").gameObject.activeSelf);
        Assert.False(menu.levelItemParent.Find("Level_11/Stars/Star3").gameObject.activeSelf);
        Assert.True(menu.levelItemParent.Find("Level_12/Lock").gameObject.activeSelf);
        menu.levelItemParent.Find("Level_11").GetComponent<LevelIconItem>().Click();
        AssertScene("Game");
        // Clicking an open level icon stores its index as currentLevel and loads the Game scene.
        Assert.Equal(11, LevelData.Instance.currentLevel);
        Fx.NoErrors();
    }

    [Fact]
    public void B14_LevelPages()
    {
        World();
        Make<FadeManager>();
        PlayerPrefs.SetString("HighestCurrent", "1,5");
        LevelSelectManager pages = Make<LevelSelectManager>(m =>
        {
            m.levelContentPre = Resources.Load<GameObject>("UI/LevelContent");
            m.levelItemPre = Resources.Load<GameObject>("UI/LevelItem");
            m.empty = Resources.Load<GameObject>("UI/Empty");
            m.dotPre = Resources.Load<GameObject>("UI/Dot");
            m.pageView = Make<PageView>(v => v.content = m.levelContentParent);
        });
        UnityHost.Step(0.4f);
        Assert.Equal(45, pages.levelContentParent.childCount);
        // With progress 1,5, the first page holds 11 children and is labeled with levels 1 to 10.
        Assert.Equal(11, pages.levelContentParent.GetChild(0).childCount);
        Assert.Equal("关卡 1 - 10", pages.levelText.text);
        Assert.False(pages.leftArrow.activeSelf);
        Assert.False(pages.mask.activeSelf);
        pages.RightArrow();
        UnityHost.Step(0.4f);
        Assert.Equal("2 / 45", pages.pageNumText.text);
        // Each page is 1300 units wide, so page 2 sits at -1300. It is locked, so the mask appears
        // with the star-count hint.
        Assert.Equal(-1300f, pages.levelContentParent.localPosition.x, 2);
        Assert.True(pages.mask.activeSelf);
        Assert.Equal("需要获得 24 颗星解锁", pages.maskHint.text);
        pages.LeftArrow();
        Transform page = pages.levelContentParent.GetChild(0);
        page.Find("Level_1").GetComponent<LevelItem>().Click();
        UnityHost.Step(0.5f);
        // Level_1 does not start a game, while Level_0 does and sets currentLevel to 0.
        Assert.NotEqual("Game", SceneManager.GetActiveScene().name);
        page.Find("Level_0").GetComponent<LevelItem>().Click();
        AssertScene("Game");
        Assert.Equal(0, LevelData.Instance.currentLevel);
        Fx.NoErrors();
    }

    [Fact]
    public void B15_LevelHud()
    {
        World();
        Make<FadeManager>();
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().orthographic = true;
        cam.GetComponent<Camera>().orthographicSize = 5;
        // An orthographic camera of size 5 sits at z -10, looking at the drawing plane for the
        // mouse stroke below.
        cam.transform.position = new Vector3(0, 0, -10);
        LevelData.Instance.currentLevel = 4;
        Make<Metadata>(m => m.data.ink = 10);
        Make<DrawController>();
        LevelUIManager hud = Make<LevelUIManager>(h => h.inkStars = Marks(3));
        UnityHost.Frame();
        // The label shows currentLevel + 1, so index 4 reads as level 5. The metadata's ink of 10
        // starts at 100%.
        Assert.Equal("关 卡  5", hud.levelText.text);
        Assert.Equal("100%", hud.inkText.text);
        Assert.True(hud.packBtn.activeSelf);
        UnityHost.MouseDown(new Vector3(540, 960, 0));
        UnityHost.Frame();
        UnityHost.MouseMove(new Vector3(540 + 768, 960, 0));
        UnityHost.Frame();
        // This horizontal stroke of 768 pixels uses 40% of the ink, leaving 60%. At that amount,
        // ink star 2 goes off and star 1 stays on, and currentStarNum becomes 2.
        UnityHost.MouseUp(new Vector3(540 + 768, 960, 0));
        UnityHost.Frame();
        Assert.Equal("60%", hud.inkText.text);
        Assert.True(hud.inkStars[1].gameObject.activeSelf);
        Assert.False(hud.inkStars[2].gameObject.activeSelf);
        Assert.Equal(2, LevelData.Instance.currentStarNum);
        hud.ShowHintCD();
        UnityHost.Frame();
        Assert.True(hud.hintCDMask.gameObject.activeSelf);
        // The hint cooldown mask hides again after about five seconds.
        UnityHost.Step(5.1f);
        Assert.False(hud.hintCDMask.gameObject.activeSelf);
        hud.NextLevel();
        AssertScene("Game");
        Assert.Equal(5, LevelData.Instance.currentLevel);
        Fx.NoErrors();
    }

    [Fact]
    public void B16_Finish()
    {
        World();
        Make<FadeManager>();
        LevelData.Instance.currentLevel = 19;
        LevelData.Instance.currentStarNum = 2;
        // The finish screen raises checkTime from 7 to 9 during its three seconds.
        WaterFactory.checkTime = 7;
        FinishManager finish = Make<FinishManager>(f =>
        {
            f.stars = Marks(3);
            f.starEffects1 = Marks(3);
            f.starEffects2 = Marks(3);
        });
        UnityHost.Step(3f);
        // Level index 19 shows as 20. With currentStarNum 2, stars 0 and 1 light and star 2 stays
        // off.
        Assert.Equal("关 卡  20", finish.levelText.text);
        Assert.True(finish.stars[1].gameObject.activeSelf);
        Assert.False(finish.stars[2].gameObject.activeSelf);
        Assert.True(finish.buttons.gameObject.activeSelf);
        Assert.True(finish.coinLuck.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstUnlockTip"));
        Assert.Equal(9, WaterFactory.checkTime);
        Assert.Contains("TJAds.ShowNormal: no ad", UnityHost.Log);
        // The finish screen also sets FirstUnlockTip, requests an insert ad and counts
        // RateLevelCount up to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("RateLevelCount"));
        finish.NextLevel();
        AssertScene("Game");
        Assert.Equal(20, LevelData.Instance.currentLevel);
        Fx.NoErrors();
    }

    [Fact]
    public void B17_Shops()
    {
        World();
        CoinData.Instance.currentCoinNum = 600;
        ShopWater shop = Make<ShopWater>(s =>
        {
            s.items = new ShopWaterItem[3];
            for (int i = 0; i < 3; i++)
            {
                s.items[i] = s.transform.Find("Item" + i).gameObject.AddComponent<ShopWaterItem>();
            }
            s.prices = new[] { 0, 500, 500 };
            s.colors = new[] { Color.blue, Color.red, Color.green };
        });
        UnityHost.Frame();
        shop.items[1].ButtonClick();
        // Buying item 1 costs 500 of the 600 coins, leaving 100. It selects color index 1 and
        // relabels that item as in use.
        Assert.Equal(100, CoinData.Instance.currentCoinNum);
        Assert.Equal(1, LevelData.Instance.waterColorIndex);
        Assert.Equal("正在使用", shop.transform.Find("Item1/UseButton/Text").GetComponent<Text>().text);
        shop.items[2].ButtonClick();
        Assert.Equal("金币不足", Toast());
        // Item 2 also costs 500, but only 100 remain: the toast shows and the selected color stays
        // at 1.
        Assert.Equal(1, LevelData.Instance.waterColorIndex);
        shop.items[0].ButtonClick();
        Assert.Equal(0, LevelData.Instance.waterColorIndex);
        // Item 0 has price 0, so choosing it selects color 0 without touching the coins.
        Assert.Equal(100, CoinData.Instance.currentCoinNum);

        ShopWater.FreeUnlock(3);
        Assert.Equal(3, LevelData.Instance.waterColorIndex);
        ShopPencel.UnlockRandomPencil();
        int owned = 0;
        for (int i = 1; i < ShopPencel.PencelCount; i++)
        {
            owned += ShopPencel.IsUnlock(i) ? 1 : 0;
        }
        // UnlockRandomPencil unlocks exactly one pencil among indices 1 to PencelCount-1; index 0
        // is not counted.
        Assert.Equal(1, owned);
        Fx.NoErrors();
    }

    [Fact]
    public void B18_AdCooldownsAndFades()
    {
        World();
        AdsTimeManager ads = Singleton<AdsTimeManager>.instance;
        Assert.False(AdsTimeManager.NoAd);
        AdsTimeManager.NoAd = true;
        Assert.True(AdsTimeManager.NoAd);
        ads.SetTimer("Sign");
        Assert.False(ads.CdOver("Sign", 8));
        PlayerPrefs.SetString("Sign", DateTime.Now.AddMinutes(-9).ToString());
        // SetTimer stores the current time under the key. CdOver with 8 is false right away and
        // true once the stored time is 9 minutes old, and the true result also deletes the key.
        Assert.True(ads.CdOver("Sign", 8));
        Assert.False(PlayerPrefs.HasKey("Sign"));

        FadeManager fade = Make<FadeManager>();
        // A new FadeManager starts with its mask showing and hides it within a second. JumpScene
        // shows the mask again before the scene changes.
        Assert.True(fade.Mask.gameObject.activeSelf);
        UnityHost.Step(1f);
        Assert.False(fade.Mask.gameObject.activeSelf);
        fade.JumpScene("Shop", 0.5f);
        Assert.True(fade.Mask.gameObject.activeSelf);
        AssertScene("Shop");
        Fx.NoErrors();
    }

    [Fact]
    public void B19_WaterPieces()
    {
        World();
        Pipe pipe = Make<Pipe>(p => p.data = new Pipe.Data { direction = Pipe.Direction.Left, velocity = 2, waterCount = 5 });
        Pipe copy = Make<Pipe>();
        copy.Deserialize(pipe.Serialize());
        // Pipe data survives a Serialize/Deserialize round trip unchanged.
        Assert.Equal(pipe.data, copy.data);
        Metadata meta = Make<Metadata>();
        // This JSON gives ink 3 and one hint with a position, a rotation of 90 and one point. The
        // round trip below checks the ink, the position and the first point.
        meta.Deserialize("{\"ink\":3,\"hints\":[{\"position\":{\"x\":1,\"y\":2,\"z\":0},\"rotation\":90,\"points\":[{\"x\":0,\"y\":1}]}]}");
        Metadata metaCopy = Make<Metadata>();
        metaCopy.Deserialize(meta.Serialize());
        Assert.Equal(3f, metaCopy.data.ink);
        Assert.Equal(new Vector3(1, 2, 0), metaCopy.data.hints[0].position);
        Assert.Equal(new Vector2(0, 1), metaCopy.data.hints[0].points[0]);

        WaterItem drop = Make<WaterItem>(w => w.gameObject.AddComponent<CircleCollider2D>().enabled = false);
        drop.SetState(Direction.LEFT, 3, 0.5f, 0.2f);
        // SetState with LEFT and 3 gives the rigidbody a velocity of (-3, 0), and NONE stops it.
        Assert.Equal(new Vector2(-3, 0), drop.GetComponent<Rigidbody2D>().velocity);
        drop.SetState(Direction.NONE, 3, 0.5f, 0.2f);
        Assert.Equal(Vector2.zero, drop.GetComponent<Rigidbody2D>().velocity);
        UnityHost.Step(0.25f);
        // The collider that setup turned off is on again after 0.25 seconds.
        Assert.True(drop.GetComponent<CircleCollider2D>().enabled);
        drop.gameObject.tag = "Drop";
        // A Drop-tagged object entering the WaterDestroyer's trigger is destroyed by the next
        // frame.
        UnityHost.Trigger(Make<WaterDestroyer>(d => d.GetComponent<BoxCollider2D>()).gameObject, drop.gameObject);
        UnityHost.Frame();
        Assert.True(drop == null);

        LevelData.Instance.waterColorIndex = 2;
        WaterColorInit color = Make<WaterColorInit>();
        DisabledZone zone = Make<DisabledZone>();
        UnityHost.Frame();
        // Color index 2 loads the material whose name ends RenderColor_3, one above the index.
        Assert.EndsWith("RenderColor_3", color.GetComponent<MeshRenderer>().material.name);
        Assert.Equal(0.5f, zone.GetComponent<SpriteRenderer>().color.a);
        Assert.True(zone.GetComponent<BoxCollider2D>().isTrigger);

        Conveyor belt = Make<Conveyor>(c => c.dir = Conveyor.Direction.Right);
        // A belt set to Right keeps only its right edge collider on.
        Assert.False(belt.left.GetComponent<EdgeCollider2D>().enabled);
        Assert.True(belt.right.GetComponent<EdgeCollider2D>().enabled);
        ConveyorItem line = Make<ConveyorItem>(c => c.GetComponent<BoxCollider2D>(), belt.transform);
        UnityHost.Step(1f);
        Assert.Equal(0.5f, line.transform.localPosition.x, 1);
        Vector3 start = line.leftEdge.transform.position;
        GameObject edge = new GameObject("Edge");
        edge.AddComponent<BoxCollider2D>();
        edge.layer = LayerMask.NameToLayer("Edge");
        UnityHost.Trigger(line.gameObject, edge);
        UnityHost.Frame();
        Assert.True(line == null);
        Transform next = belt.transform.GetChild(belt.transform.childCount - 1);
        Assert.Equal("linePrefab(Clone)", next.name);
        // When a line touches a collider on the Edge layer, it is destroyed and a linePrefab clone
        // is added as the belt's last child, placed where the old line's leftEdge was.
        Assert.Equal(start, next.position);
        Fx.NoErrors();
    }

    [Fact]
    public void VipRules()
    {
        World();
        PlayerPrefs.SetInt("VipType", 7);
        PlayerPrefs.SetString("WeekPack", "True");
        // At 6.9 days the seven-day VIP is still valid, so CheckVipOver keeps it and the daily
        // reward is 300 coins plus 2 hints.
        CoinData.Instance.StartTime = DateTime.Now.AddDays(-6.9);
        GameAddSet.instance.CheckVipOver();
        DailyReward reward = Reward();
        reward.ShowDailyRewardPanel();
        Assert.Equal("X 300", reward.coinNum.text);
        reward.GetAward();
        Assert.Equal(300, CoinData.Instance.currentCoinNum);
        Assert.Equal(2, CoinData.Instance.hintNum);
        CoinData.Instance.LastGetAwardTime = DateTime.Now.AddHours(-23);
        reward.ShowDailyRewardPanel();
        Assert.False(reward.get.gameObject.activeSelf);
        // Twenty-three hours after the last award the claim stays hidden, and 25 hours after it
        // reappears.
        CoinData.Instance.LastGetAwardTime = DateTime.Now.AddHours(-25);
        reward.ShowDailyRewardPanel();
        Assert.True(reward.get.gameObject.activeSelf);

        // The pay screen marks the 7-day card (child 1) in use, not the week pack (child 3).
        PlayerPrefs.SetString("WeekPack", "False");
        GameObject vipHome = new GameObject("Canvas").transform.Find("vipHome").gameObject;
        vipHome.SetActive(false);
        for (int i = 0; i < 4; i++)
        {
            // The vipHome object is switched off while the four VIP items are built, so the first
            // OnEnable of each item happens at once when it is switched back on. Each call finds
            // PayItem0 to PayItem3 in turn, because the name includes the current child count.
            Make<PayItem>(p => { p.type = PayType.Vip; p.usingBanner.SetActive(false); }, vipHome.transform).gameObject.name = "Vip" + (i + 1);
        }
        vipHome.SetActive(true);
        Assert.True(vipHome.transform.GetChild(1).GetComponent<PayItem>().usingBanner.activeSelf);
        Assert.False(vipHome.transform.GetChild(3).GetComponent<PayItem>().usingBanner.activeSelf);
        // The in-use item also hides its own buy button.
        Assert.False(vipHome.transform.GetChild(1).GetComponent<PayItem>().vipBuyBtn.activeSelf);

        CoinData.Instance.StartTime = DateTime.Now.AddDays(-7.1);
        // At 7.1 days the VIP has run out, and CheckVipOver removes VipType.
        GameAddSet.instance.CheckVipOver();
        Assert.False(PlayerPrefs.HasKey("VipType"));
        Fx.NoErrors();
    }

    [Fact]
    public void SignInRules()
    {
        World();
        PlayerPrefs.SetInt("SignDay", 6);
        // lastSignTime is stored as DateTime ticks, and here it is set to one day ago.
        PlayerPrefs.SetString("lastSignTime", DateTime.Now.AddDays(-1).Ticks.ToString());
        SignInPanel panel = SignPanel();
        Assert.False(panel.transform.Find("7/HasGet").gameObject.activeSelf);
        panel.SignIn(1);
        // The seventh day pays 165, and day 7 is marked as claimed.
        Assert.Equal(165, CoinData.Instance.currentCoinNum);
        Assert.True(panel.transform.Find("7/HasGet").gameObject.activeSelf);

        // The eighth day starts the week over.
        PlayerPrefs.SetString("lastSignTime", DateTime.Now.AddDays(-1).Ticks.ToString());
        panel.gameObject.SetActive(false);
        // Switching the object off and on makes the panel read the changed prefs again, so day 1
        // shows as unclaimed with the claim label.
        panel.gameObject.SetActive(true);
        Assert.False(panel.transform.Find("1/HasGet").gameObject.activeSelf);
        Assert.Equal("领取", panel.transform.Find("Sign/Text").GetComponent<Text>().text);
        panel.SignIn(1);
        // The eighth sign-in pays 15, the same as day one in B3, and SignDay keeps counting up to
        // 8 rather than going back to 1.
        Assert.Equal(180, CoinData.Instance.currentCoinNum);
        Assert.Equal(8, PlayerPrefs.GetInt("SignDay"));
        Fx.NoErrors();
    }

    [Fact]
    public void RedeemRules()
    {
        World();
        Duihuanma redeem = Make<Duihuanma>();
        Assert.Equal("请输入兑换码", Redeem(redeem, ""));
        Assert.Equal("输入兑换码错误", Redeem(redeem, "ASBYX042"));
        Assert.Equal("输入兑换码错误", Redeem(redeem, "ZZBYX00042"));
        // These two codes are out of range for their prefixes and grant nothing.
        Redeem(redeem, "ASBYX08001");
        Redeem(redeem, "DSBYX05001");
        Assert.Equal(0, CoinData.Instance.currentCoinNum);
        Assert.Equal("4个提示兑换成功", Redeem(redeem, "CSBYX00001"));
        Assert.Equal(4, CoinData.Instance.hintNum);
        // This code unlocks pencil 12 together with 300 coins. The D code that follows adds 500,
        // so the total is 300 + 500 = 800.
        Assert.Equal("铅笔皮肤，300金币兑换成功", Redeem(redeem, "ASDSB10000"));
        Assert.True(ShopPencel.IsUnlock(12));
        Assert.Equal("500金币兑换成功", Redeem(redeem, "DSBYX05000"));
        Assert.Equal(800, CoinData.Instance.currentCoinNum);
        Fx.NoErrors();
    }
}

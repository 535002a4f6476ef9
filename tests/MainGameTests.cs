/*
 * These tests drive the main game's start scene through UnityHost and check its panels, settings,
 * redeem codes, free gift, shop, pause menu and ads. All of them reach the game through
 * GameFacade's singleton. A test loads the scene, advances simulated time with UnityHost.Step or
 * Frame, and presses buttons by their hierarchy path. It then checks which panels are active, what
 * PlayerPrefs hold and what the text shows. Tap, Txt and On all resolve a child with
 * Transform.Find, so a renamed child makes Find return null and the helper throws. Each test ends
 * with Fx.NoErrors.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VELMENEX.DevKit;
using Xunit;

public class MainGameTests
{
    /// <summary>
    /// The getter reads GameFacade.Instance on every access, so after a scene reload (as in
    /// A9_Pause) a test sees the facade's new panels rather than destroyed ones.
    /// </summary>
    static GameFacade Gf
    {
        get { return GameFacade.Instance; }
    }

    static void Tap(Component panel, string path)
    {
        // After the click, one frame is advanced, so state that a handler changes on the next
        // frame is visible to the assertion that follows.
        UnityHost.Click(panel.transform.Find(path).gameObject);
        UnityHost.Frame();
    }

    static string Txt(Component panel, string path)
    {
        return panel.transform.Find(path).GetComponent<Text>().text;
    }

    /// <summary>
    /// This reads activeSelf, not activeInHierarchy. A child can therefore read as on while its
    /// whole panel is hidden, which is how A2_Sound checks the pause-menu icons of play panels that
    /// are not showing.
    /// </summary>
    static bool On(Component panel, string path)
    {
        return panel.transform.Find(path).gameObject.activeSelf;
    }

    // The start as Fx.StartGame does it, with ads on or off.
    static void Start(bool ads = false)
    {
        Fx.Reset();
        // The ad switch is set before the scene loads, so the ad manager sees it from the first
        // frame; A19_Ads passes true and the other tests leave it off.
        TJCfg.adOpen = ads;
        StartScene.Load();
        // A tenth of a second lets the scene's first frames run. The main panel is still up at
        // this point, because the automatic move to the level only happens after about another 1.2
        // seconds (see A1_Start).
        UnityHost.Step(0.1f);
    }

    // The main menu to stay on: the start goes on to the level at once; back home as ChallengePanel's back button does.
    static MainPanel Home()
    {
        Start();
        UnityHost.Step(1.2f);
        Gf.ScreenDarken(UIPanelType.MainPanel, true);
        UnityHost.Step(1.2f);
        // This guards the helper: if the darken transition had not finished within the stepped
        // time, every test built on Home would fail here first.
        Assert.True(Gf.mainPanel.gameObject.activeSelf);
        return Gf.mainPanel;
    }

    static void Children(Component panel, string path, int n)
    {
        for (int i = 0; i < n; i++)
        {
            // The children are C0 … C(n-1). SetParent with false keeps their local transform
            // rather than their world position.
            new GameObject("C" + i).transform.SetParent(panel.transform.Find(path), false);
        }
    }

    [Fact]
    public void A1_Start()
    {
        Start();
        UnityHost.Step(1.2f);
        // These prefs are written after a first run and before the scene is loaded again, so the
        // reload must read them: the coin label shows 250 and hintNum comes back as 2.
        PlayerPrefs.SetInt("currentCoinNum", 250);
        PlayerPrefs.SetInt("HINT", 2);
        SceneManager.LoadScene("Start");
        UnityHost.Step(0.1f);
        // The UI manager registers eight panels at load. Only the main panel is on the stack and
        // active, and it is parented under the scene's Canvas.
        Assert.Equal(8, Gf.UIMng.panelDict.Count);
        Assert.Same(GameObject.Find("Canvas").transform, Gf.mainPanel.transform.parent);
        Assert.Same(Gf.mainPanel, Gf.UIMng.panelStack.Peek());
        Assert.True(Gf.mainPanel.gameObject.activeSelf);
        Assert.False(Gf.shopPanel.gameObject.activeSelf);
        Assert.Equal("250", Txt(Gf.mainPanel, "Top/CoinTxt"));
        Assert.Equal(2, Gf.hintNum);
        // With no input at all, another 1.2 seconds moves from the main panel to the play panel,
        // pushes it on the stack and spawns the level object.
        UnityHost.Step(1.2f);
        Assert.False(Gf.mainPanel.gameObject.activeSelf);
        Assert.True(Gf.playPanel.gameObject.activeSelf);
        Assert.Same(Gf.playPanel, Gf.UIMng.panelStack.Peek());
        Assert.NotNull(Gf.LevelMng.currentLevelObj);
        // The level label is a fixed prefix, a newline, then LevelMng.CurrentLevel.
        Assert.Equal("关卡\n" + Gf.LevelMng.CurrentLevel, Txt(Gf.playPanel, "LevelNumTxt"));
        Fx.NoErrors();
    }

    [Fact]
    public void A2_Sound()
    {
        // No extra Step here, so the main panel with its settings button is still showing.
        Start();
        MainPanel main = Gf.mainPanel;
        Tap(main, "Top/SettingBtn");
        Assert.True(On(main, "SettingPanel"));
        // One tap on the audio button mutes both the normal and the other audio sources. It also
        // flips the mirrored Off/On icons on the play panel and the challenge play panel, even
        // though neither is shown.
        Tap(main, "SettingPanel/AudioBtn");
        Assert.True(Gf.isNormalOff);
        Assert.True(Gf.audioMng.normalAudio.mute && Gf.audioMng.otherAudio.mute);
        Assert.True(On(main, "SettingPanel/AudioBtn/OffImg") && !On(main, "SettingPanel/AudioBtn/OnImg"));
        Assert.True(On(Gf.playPanel, "PausePanel/Panel/AudioBtn/Off") && !On(Gf.playPanel, "PausePanel/Panel/AudioBtn/On"));
        Assert.True(On(Gf.chlgPlayPanel, "PausePanel/Panel/AudioBtn/Off"));
        Tap(main, "SettingPanel/MusicBtn");
        Assert.True(Gf.isMusicOff && !Gf.audioMng.bgAudio.isPlaying);
        Assert.True(On(Gf.playPanel, "PausePanel/Panel/MusicBtn/Off") && On(Gf.chlgPlayPanel, "PausePanel/Panel/MusicBtn/Off"));
        // Tapping the music button a second time turns it back on: background audio plays again
        // and every mirror shows On.
        Tap(main, "SettingPanel/MusicBtn");
        Assert.True(!Gf.isMusicOff && Gf.audioMng.bgAudio.isPlaying);
        Assert.True(On(main, "SettingPanel/MusicBtn/OnImg") && On(Gf.playPanel, "PausePanel/Panel/MusicBtn/On"));
        Tap(main, "SettingPanel/BackBtn");
        Assert.False(On(main, "SettingPanel"));
        Fx.NoErrors();
    }

    [Fact]
    public void A3_RedeemCode()
    {
        MainPanel main = Home();
        Children(main, "RedeemPanel/Panel2/CoinImgs", 3);
        // The input field is fetched before the panel opens. Find still resolves it, and its text
        // is set directly instead of typed.
        InputField input = main.transform.Find("RedeemPanel/Panel1/InputField").GetComponent<InputField>();
        Tap(main, "Top/RedeemBtn");
        Assert.True(On(main, "RedeemPanel/Panel1"));
        // An empty submission stays on Panel1 and only sets the tip text.
        Tap(main, "RedeemPanel/Panel1/SubmitBtn");
        Assert.Equal("兑换码不能为空", Txt(main, "RedeemPanel/Tip"));
        input.text = "ANHXX000042";
        Tap(main, "RedeemPanel/Panel1/SubmitBtn");
        Assert.True(On(main, "RedeemPanel/Panel2") && !On(main, "RedeemPanel/Panel1"));
        // The coins arrive 0.7 seconds after the switch to Panel2. They then show in the pref, the
        // main panel, the play panel and the pass panel, all at 500.
        UnityHost.Step(0.7f);
        Assert.Equal(500, Gf.coinNum);
        Assert.Equal(500, PlayerPrefs.GetInt("currentCoinNum"));
        Assert.Equal("500", Txt(main, "Top/CoinTxt"));
        Assert.Equal("500", Txt(Gf.playPanel, "Top/Coin/Text"));
        Assert.Equal("500", Txt(Gf.passPanel, "Top/CoinTxt"));
        // After this one code, the REDEEM pref holds the string ynn.
        Assert.Equal("ynn", PlayerPrefs.GetString("REDEEM"));
        Tap(main, "RedeemPanel/Panel2/SureBtn");
        Assert.False(On(main, "RedeemPanel"));
        Tap(main, "Top/RedeemBtn");
        // A second code with the same ANHXX prefix is refused with the invalid-code tip, even
        // though the first was accepted.
        input.text = "ANHXX000043";
        Tap(main, "RedeemPanel/Panel1/SubmitBtn");
        Assert.Equal("无效的兑换码", Txt(main, "RedeemPanel/Tip"));
        Fx.NoErrors();
    }

    // Codes: each family's range and length, and hints are added to those already held.
    [Fact]
    public void RedeemCodeRules()
    {
        MainPanel main = Home();
        AdsManager ads = Gf.adsMng;
        // Each of these is refused: out of range, zero, a ten-character code, or the unknown D
        // prefix. For the C prefix, 050001 is refused and 050000 is accepted, so 050000 is inside
        // the accepted range.
        Assert.False(ads.RedeemCode("ANHXX030001"));
        Assert.False(ads.RedeemCode("BNHXX500001"));
        Assert.False(ads.RedeemCode("CNHXX050001"));
        Assert.False(ads.RedeemCode("CNHXX000000"));
        Assert.False(ads.RedeemCode("CNHXX00001"));
        Assert.False(ads.RedeemCode("DNHXX000001"));
        // The hint count starts at 1 and ends at 5, so the C code adds 4 hints to those already
        // held rather than replacing them.
        Gf.hintNum = 1;
        Assert.True(ads.RedeemCode("CNHXX050000"));
        Assert.Equal(5, Gf.hintNum);
        Assert.Equal(5, PlayerPrefs.GetInt("HINT"));
        Assert.Equal("nny", PlayerPrefs.GetString("REDEEM"));
        // Once one C code is used, any further C code is refused, and the REDEEM pref now reads
        // nny.
        Assert.False(ads.RedeemCode("CNHXX000001"));
        // The Panel2 hint text shows the amount granted (4), not the new total (5).
        Assert.Equal("4", Txt(main, "RedeemPanel/Panel2/HintTxt"));
        Fx.NoErrors();
    }

    [Fact]
    public void A4_GiftPanel()
    {
        MainPanel main = Home();
        GameObject gift = main.transform.Find("GiftPanel").gameObject;
        Children(main, "GiftPanel/Panel1/FreeCoins", 3);
        Tap(main, "Top/GiftBtn");
        Assert.True(gift.activeSelf);
        // With ads off, the video button in the gift panel stays hidden, so only the free claim is
        // offered.
        Assert.False(On(gift.transform, "Panel1/VideoBtn"));
        Tap(gift.transform, "Panel1/FreeBtn");
        Assert.False(On(gift.transform, "Panel1/FreeBtn"));
        Assert.True(On(gift.transform, "Panel1/FreeTimer"));
        // The claim pays 38 coins once the 2.3-second coin animation is over, and it starts a
        // countdown of just over seven minutes. That countdown is stored in FreeCoinTime and in
        // the main panel's targetCoinDateTime.
        UnityHost.Step(2.3f);
        Assert.Equal(38, Gf.coinNum);
        Assert.Equal(38, PlayerPrefs.GetInt("currentCoinNum"));
        Assert.Equal("38", Txt(gift.transform, "CoinTxt"));
        Assert.Equal("38", Txt(main, "Top/CoinTxt"));
        Assert.StartsWith("07min", Txt(gift.transform, "Panel1/FreeTimer/timer"));
        Assert.True(PlayerPrefs.HasKey("FreeCoinTime"));
        Assert.True(main.isTimer && main.targetCoinDateTime > DateTime.Now.AddMinutes(7));
        Tap(gift.transform, "Panel1/CloseBtn");
        Assert.False(gift.activeSelf);
        // Reopened after the countdown ended while closed: free again; closing during the coin animation keeps the coins.
        Fx.Set(gift.GetComponent<GiftPanel>(), "targetCoinDateTime", DateTime.Now);
        Tap(main, "Top/GiftBtn");
        Assert.True(On(gift.transform, "Panel1/FreeBtn"));
        Tap(gift.transform, "Panel1/FreeBtn");
        // The panel is closed right after claiming. Two seconds later the total is 76 (38 + 38),
        // so closing mid-animation does not lose the grant.
        Tap(gift.transform, "Panel1/CloseBtn");
        UnityHost.Step(2f);
        Assert.Equal(76, Gf.coinNum);
        // Pushing and popping the shop returns to the main panel, whose gift-button timer then
        // reads in the 07: form.
        Gf.UIMng.PushPanel(UIPanelType.ShopPanel);
        Gf.UIMng.PopPanel();
        Assert.StartsWith("07:", Txt(main, "Top/GiftBtn/timer"));
        Fx.NoErrors();
    }

    [Fact]
    public void A5_Shop()
    {
        Start();
        UnityHost.Step(1.2f);
        GameObject level = Gf.LevelMng.currentLevelObj;
        // Opening the shop from the play panel hides both the play panel and the level object, and
        // the shop's Back button brings both back.
        Tap(Gf.playPanel, "Top/SkinBtn");
        Assert.True(Gf.shopPanel.gameObject.activeSelf);
        Assert.False(Gf.playPanel.gameObject.activeSelf || level.activeSelf);
        Assert.Equal(Gf.coinNum.ToString(), Txt(Gf.shopPanel, "Top/CoinTxt"));
        Tap(Gf.shopPanel, "Top/BackBtn");
        Assert.False(Gf.shopPanel.gameObject.activeSelf);
        Assert.True(Gf.playPanel.gameObject.activeSelf && level.activeSelf);
        Gf.ScreenDarken(UIPanelType.MainPanel, true);
        UnityHost.Step(1.2f);
        Tap(Gf.mainPanel, "Top/SkinBtn");
        // Coming from the main panel, the shop needs 0.6 seconds to appear, and the main panel is
        // hidden meanwhile.
        UnityHost.Step(0.6f);
        Assert.True(Gf.shopPanel.gameObject.activeSelf);
        Assert.False(Gf.mainPanel.gameObject.activeSelf);
        // UpdateCoins changes the shop's coin label at once, while the shop is open.
        Gf.UpdateCoins(77);
        Assert.Equal("77", Txt(Gf.shopPanel, "Top/CoinTxt"));
        Tap(Gf.shopPanel, "Top/BackBtn");
        Assert.True(Gf.mainPanel.gameObject.activeSelf);
        Assert.False(Gf.shopPanel.gameObject.activeSelf);
        Fx.NoErrors();
    }

    [Fact]
    public void A9_Pause()
    {
        Start();
        UnityHost.Step(1.2f);
        PlayPanel play = Gf.playPanel;
        Tap(play, "Top/PauseBtn");
        Assert.True(On(play, "PausePanel"));
        // After 0.6 seconds the pause panel's inner Panel has scaled to exactly one.
        UnityHost.Step(0.6f);
        Assert.Equal(Vector3.one, play.transform.Find("PausePanel/Panel").localScale);
        Tap(play, "PausePanel/Panel/ContinueBtn");
        Assert.False(On(play, "PausePanel"));
        Tap(play, "Top/PauseBtn");
        Tap(play, "PausePanel/Panel/MusicBtn");
        Assert.True(Gf.isMusicOff && On(play, "PausePanel/Panel/MusicBtn/Off"));
        // Toggling music from the pause menu also updates the main panel's settings icon.
        Assert.True(On(Gf.mainPanel, "SettingPanel/MusicBtn/OffImg"));
        Tap(play, "PausePanel/Panel/AudioBtn");
        Assert.True(Gf.isNormalOff && Gf.audioMng.normalAudio.mute && On(play, "PausePanel/Panel/AudioBtn/Off"));
        GameObject level = Gf.LevelMng.currentLevelObj;
        Tap(play, "PausePanel/Panel/ReplayBtn");
        Assert.False(On(play, "PausePanel"));
        UnityHost.Step(0.6f);
        // Replay destroys the old level object, which compares equal to null under Unity's
        // overload, and spawns a new one within 0.6 seconds.
        Assert.True(level == null && Gf.LevelMng.currentLevelObj != null);
        Tap(play, "Top/PauseBtn");
        Tap(play, "PausePanel/Panel/HomeBtn");
        UnityHost.Step(0.1f);
        // Home reloads the scene. The old PlayPanel is destroyed, the facade holds a new one, and
        // the main panel is back on top of the stack; 1.2 seconds later the game moves to the
        // level again.
        Assert.NotSame(play, Gf.playPanel);
        Assert.True(play == null);
        Assert.Same(GameObject.Find("Canvas").transform, Gf.mainPanel.transform.parent);
        Assert.Same(Gf.mainPanel, Gf.UIMng.panelStack.Peek());
        UnityHost.Step(1.2f);
        Assert.True(Gf.playPanel.gameObject.activeSelf);
        Tap(Gf.playPanel, "Top/PauseBtn");
        Tap(Gf.playPanel, "PausePanel/Panel/LevelsBtn");
        UnityHost.Step(1.2f);
        // The Levels button opens the levels panel and removes the current level object.
        Assert.True(Gf.levelsPanel.gameObject.activeSelf && Gf.LevelMng.currentLevelObj == null);
        Fx.NoErrors();
    }

    [Fact]
    public void A19_Ads()
    {
        Start(true);
        UnityHost.Step(5f);
        // Within five seconds with ads on, the banner has been requested, and the host logs that
        // no ad was available.
        Assert.Contains("TJAds.ShowBanner: no ad", UnityHost.Log);
        Transform icon = Gf.adsMng.hutuiImg.transform.parent;
        // The icon holding hutuiImg is moved to the last sibling index of its parent.
        Assert.Equal(icon.parent.childCount - 1, icon.GetSiblingIndex());
        int shown = UnityHost.Log.FindAll(l => l == "TJAds.ShowNormal: no ad").Count;
        Gf.adsMng.ShowInsert();
        Gf.adsMng.ShowInsert();
        // Two insert requests in a row produce only one new ShowNormal log line, so the second one
        // is held back.
        Assert.Equal(shown + 1, UnityHost.Log.FindAll(l => l == "TJAds.ShowNormal: no ad").Count);
        bool? reward = null;
        Gf.adsMng.ShowIncent(r => reward = r);
        // When no rewarded ad is available, the callback is called with false before ShowIncent
        // returns.
        Assert.False(reward);
        int coins = Gf.coinNum;
        Gf.playPanel.EnableCommentPanel();
        Tap(Gf.playPanel, "CommentPanel/Panel/CommentBtn");
        // The comment button pays 500 coins, stores Comment as 1 and closes the comment panel.
        Assert.Equal(coins + 500, Gf.coinNum);
        Assert.Equal(1, PlayerPrefs.GetInt("Comment"));
        Assert.False(On(Gf.playPanel, "CommentPanel"));
        Assert.Contains("LevelStart level1", TJGsa.Events);
        AdsManager.Event("pay", "item", "coin");
        Assert.Contains("Event pay item=coin", TJGsa.Events);
        // With ads on, Escape leads to TJSDKBase.QuitGame.
        UnityHost.KeyDown(KeyCode.Escape);
        UnityHost.Frame();
        Assert.Contains("TJSDKBase.QuitGame", UnityHost.Log);
        Gf.DoubleRewardTimeCtrl();
        UnityHost.Frame();
        Assert.True(Gf.passPanel.isRewardDouble);
        // The double-reward flag is set on the frame after DoubleRewardTimeCtrl. It clears on the
        // first frame after EndDoubleRewardTime is no longer in the future.
        Fx.Set(Gf, "EndDoubleRewardTime", DateTime.Now);
        UnityHost.Frame();
        Assert.False(Gf.passPanel.isRewardDouble);
        Fx.NoErrors();
    }

    // With ads off nothing is shown and a rewarded ad never answers.
    [Fact]
    public void AdsOff()
    {
        Start();
        // The 5.5 seconds cover the window in which A19_Ads sees the banner requested.
        UnityHost.Step(5.5f);
        Gf.adsMng.ShowInsert();
        Gf.adsMng.ShowInsert();
        bool? reward = null;
        Gf.adsMng.ShowIncent(r => reward = r);
        Assert.Null(reward);
        // With ads off, the host logs no TJAds call at all, and the rewarded callback is never
        // called, so reward stays null rather than false.
        Assert.DoesNotContain(UnityHost.Log, l => l.StartsWith("TJAds."));
        int coins = Gf.coinNum;
        Gf.adsMng.CommentToChannel();
        Assert.Equal(coins, Gf.coinNum);
        Fx.NoErrors();
    }
}

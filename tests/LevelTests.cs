/*
 * Plays the game from the start scene through simulated input. Level content is built onto the
 * Resources prefabs, lines are drawn with mouse events, and UI is tapped by hierarchy path. The
 * tests then check texts, saved PlayerPrefs and LevelManager state. Build must run before a level
 * loads, so Start builds right after Fx.StartGame and then waits for level 1. Progress instead
 * saves preferences and reloads the Start scene so the game reads them. Most taps are followed by
 * a wait long enough for the panel transition before anything is asserted.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Read on every access rather than cached, since Progress reloads the scene.
    /// </summary>
    static GameFacade Gf
    {
        get { return GameFacade.Instance; }
    }

    static LevelManager Lm
    {
        get { return GameFacade.Instance.LevelMng; }
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // worldPositionStays false places the new child at local zero under its parent.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    // Level n's prefab with the content a level has: a kinematic ball, a goal tagged "Finish", two hint lines.
    static void Build(int n, int drawTimes = 0)
    {
        // The loaded prefab asset itself is changed, so every instance the game spawns from it in
        // this run gets the content.
        GameObject prefab = Resources.Load<GameObject>("Levels/Level" + n);
        Level level = prefab.AddComponent<Level>();
        level.ball = Child(prefab, "Ball").AddComponent<Rigidbody2D>();
        level.ball.isKinematic = true;
        level.ball.gameObject.AddComponent<CircleCollider2D>();
        level.ball.gameObject.AddComponent<NormalBall>();
        level.initRigidbodys = new Rigidbody2D[0];
        // The draw limit is switched on only for a positive count.
        level.isDrawLimit = drawTimes > 0;
        level.drawTimes = drawTimes;
        GameObject goal = Child(prefab, "Goal");
        goal.tag = "Finish";
        goal.AddComponent<BoxCollider2D>();
        GameObject hint = Child(prefab, "Hint");
        for (int i = 0; i < 2; i++)
        {
            GameObject line = Child(hint, "Line" + i);
            line.AddComponent<LineRenderer>();
            // Each hint line gets two end points at height i, spanning x from -1 to 1.
            Child(line, "P0").transform.position = new Vector3(-1, i, 0);
            Child(line, "P1").transform.position = new Vector3(1, i, 0);
        }
    }

    // The start with level n's content, playing level 1.
    static void Start(params int[] levels)
    {
        Fx.StartGame();
        foreach (int n in levels)
        {
            Build(n);
        }
        // 1.2 s lets loading and the panel transitions finish before level 1 is played.
        UnityHost.Step(1.2f);
    }

    // The pass panel's luck wheel as its prefab holds it: eight items, the panel handed in.
    static LuckPanel Wheel()
    {
        LuckPanel luck = Gf.passPanel.luckPanel.GetComponent<LuckPanel>();
        luck.passpanel = Gf.passPanel;
        // Eight items at different x positions, so A13 can tell by position which one the wheel
        // stopped on.
        luck.Items = new RectTransform[8];
        for (int i = 0; i < 8; i++)
        {
            luck.Items[i] = (RectTransform)Child(luck.gameObject, "Item" + i).transform;
            luck.Items[i].position = new Vector3(i, 0, 0);
        }
        return luck;
    }

    // A press-drag-release from (x0,y) to (x1,y) in screen pixels.
    static void Draw(float x0, float x1, float y = 960)
    {
        // A frame follows each input event, so the game sees the press, the midpoint, the end and
        // the release in separate updates; the midpoint gives a three-point line.
        UnityHost.MouseDown(new Vector3(x0, y));
        UnityHost.Frame();
        UnityHost.MouseMove(new Vector3((x0 + x1) / 2, y));
        UnityHost.Frame();
        UnityHost.MouseMove(new Vector3(x1, y));
        UnityHost.Frame();
        UnityHost.MouseUp(new Vector3(x1, y));
        UnityHost.Frame();
    }

    static void Tap(Component panel, string path, float wait = 0.02f)
    {
        // The path is relative to the panel; a wrong path makes Find return null and the click
        // throw.
        UnityHost.Click(panel.transform.Find(path).gameObject);
        UnityHost.Step(wait);
    }

    static string Txt(Component panel, string path)
    {
        return panel.transform.Find(path).GetComponent<Text>().text;
    }

    static bool On(Component panel, string path)
    {
        return panel.transform.Find(path).gameObject.activeSelf;
    }

    static Level CurLevel
    {
        get { return Lm.currentLevelObj.GetComponent<Level>(); }
    }

    // The ball reaches the goal; the pass panel comes after the screen darkens.
    static void ReachGoal()
    {
        // Looks up the Ball and Goal children by the names Build gives them and fires the trigger
        // between them.
        UnityHost.Trigger(Lm.currentLevelObj.transform.Find("Ball").gameObject, Lm.currentLevelObj.transform.Find("Goal").gameObject);
        UnityHost.Step(1f);
    }

    [Fact]
    public void A6_Play()
    {
        Start(1);
        Assert.Equal("关卡\n1", Txt(Gf.playPanel, "LevelNumTxt"));
        Assert.Equal("100%", Txt(Gf.playPanel, "Top/InkImg/InkTxt"));
        Assert.True(CurLevel.ball.isKinematic);
        Draw(270, 810); // 540 px = 2.8125 world units = 14.06 ink
        // 100 - 14.06 = 85.94 is shown and returned as 85, so the ink value is rounded down.
        Assert.Equal("85%", Txt(Gf.playPanel, "Top/InkImg/InkTxt"));
        Assert.Equal(85, Lm.GetInk());
        // Exactly one rigid line is expected, with three points; the collider's third point lies
        // at the stroke length of 2.8125.
        Rigidbody2D line = Assert.Single(CurLevel.lineRigidList);
        Assert.Equal(3, line.GetComponent<LineRenderer>().positionCount);
        Assert.Equal(2.8125f, line.GetComponent<EdgeCollider2D>().points[2].x, 3);
        Assert.Equal(Color.black, line.GetComponent<LineRenderer>().startColor);
        // The first drawn line also takes the ball out of kinematic mode.
        Assert.False(CurLevel.ball.isKinematic);
        // Each full-width stroke is 1080 px = 5.625 units = 28.125 ink; three of them take 85.94
        // down to 1.56, read as 1.
        Draw(0, 1080, 500);
        Draw(0, 1080, 700);
        Draw(0, 1080, 900);
        Assert.Equal(1, Lm.GetInk());
        Draw(0, 1080, 1100); // stops after its first segment: the ink is gone
        Assert.Equal(0, Lm.GetInk());
        Assert.Equal(2, CurLevel.lineRigidList[4].GetComponent<LineRenderer>().positionCount);
        // With no ink left, another stroke adds no line, so the count stays at 5.
        Draw(0, 1080, 300);
        Assert.Equal(5, CurLevel.lineRigidList.Count);

        // A draw-limit level: two draws, then the tip.
        Build(2, 2);
        // Hidden first, so that its later appearance can only come from running out of draws.
        Gf.playPanel.transform.Find("DrawLimitTips").gameObject.SetActive(false);
        // LoadLevel takes a zero-based index: 1 loads the Level2 prefab just built with two draws.
        Lm.LoadLevel(1);
        Assert.True(On(Gf.playPanel, "Top/DrawTimes"));
        Assert.Equal("x 2", Txt(Gf.playPanel, "Top/DrawTimes/Times"));
        Draw(270, 810);
        Assert.Equal("x 1", Txt(Gf.playPanel, "Top/DrawTimes/Times"));
        Assert.False(On(Gf.playPanel, "DrawLimitTips"));
        Draw(270, 810, 500);
        Assert.Equal("x 0", Txt(Gf.playPanel, "Top/DrawTimes/Times"));
        Assert.True(On(Gf.playPanel, "DrawLimitTips"));
        // A third draw past the limit adds nothing, and two lines remain.
        Draw(270, 810, 300);
        Assert.Equal(2, CurLevel.lineRigidList.Count);
        Fx.NoErrors();
    }

    [Fact]
    public void A7_Hint()
    {
        Start(1);
        GameObject tip = Gf.playPanel.transform.Find("TipWindow").gameObject;
        // With one free hint, the first tap spends it, saves HINT as 0 and shows only the first of
        // the two hint lines.
        Gf.hintNum = 1;
        Tap(Gf.playPanel, "Top/HintBtn");
        Assert.Equal(0, PlayerPrefs.GetInt("HINT"));
        Assert.True(Lm.currentLevelHintLines[0].activeSelf);
        Assert.False(Lm.currentLevelHintLines[1].activeSelf);
        Gf.coinNum = 100;
        Tap(Gf.playPanel, "Top/HintBtn"); // the line is shown already: nothing is spent
        Assert.Equal(100, Gf.coinNum);
        // Reloading the level hides its hint lines again.
        Lm.LoadLevel(0);
        Assert.False(Lm.currentLevelHintLines[0].activeSelf);
        Gf.coinNum = 150;
        // No free hints are left, so the hint costs 100 coins, 150 down to 50, and the coin text
        // follows.
        Tap(Gf.playPanel, "Top/HintBtn");
        Assert.Equal(50, Gf.coinNum);
        Assert.Equal("50", Txt(Gf.playPanel, "Top/Coin/Text"));
        Assert.True(Lm.currentLevelHintLines[0].activeSelf);
        Lm.LoadLevel(0);
        // With 50 coins, short of 100, the tip window opens and no line is shown.
        Tap(Gf.playPanel, "Top/HintBtn");
        Assert.True(tip.activeSelf);
        Assert.False(Lm.currentLevelHintLines[0].activeSelf);
        Fx.NoErrors();
    }

    [Fact]
    public void A8_Pass()
    {
        // Level 2 is built as well, so NextBtn has a level to move on to.
        Start(1, 2);
        Draw(270, 810);
        ReachGoal();
        PassPanel pass = Gf.passPanel;
        Assert.True(pass.gameObject.activeSelf);
        Assert.False(Gf.playPanel.gameObject.activeSelf);
        // On passing, the level object is expected gone and line drawing switched off.
        Assert.True(Lm.currentLevelObj == null);
        Assert.False(Lm.isEnableDrawLine);
        Assert.Equal("关卡 1", Txt(pass, "Bg/levelTxt"));
        // One 540 px stroke leaves 85 ink, which earns three stars; level 2 is unlocked and
        // becomes the highest.
        Assert.True(On(pass, "Bg/Star3/on"));
        Assert.Equal(3, PlayerPrefs.GetInt("StarOfLevel_1"));
        Assert.Equal(2, LevelManager.HIGHEST_LEVEL);
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockLevel_2"));
        // NextBtn is hidden at first and is expected to appear within another 1.5 s.
        Assert.False(On(pass, "Bg/NextBtn"));
        UnityHost.Step(1.5f);
        Assert.True(On(pass, "Bg/NextBtn"));

        // The reward card: the wheel for 30 coins, the tip when short.
        pass.videoBtn.gameObject.SetActive(true);
        Wheel();
        // With 40 coins the wheel costs 30, leaving 10; the second tap, with only 10, opens the
        // tip window instead.
        Gf.coinNum = 40;
        Tap(pass, "Bg/VideoBtn");
        Assert.Equal(10, Gf.coinNum);
        Assert.True(pass.luckPanel.gameObject.activeSelf);
        // The test re-enables the button before each tap, so both taps reach it.
        pass.videoBtn.gameObject.SetActive(true);
        Tap(pass, "Bg/VideoBtn");
        Assert.True(pass.tipWindow.activeSelf);

        // Next loads level 2 after the 1.2 s transition.
        Tap(pass, "Bg/NextBtn", 1.2f);
        Assert.True(Gf.playPanel.gameObject.activeSelf);
        Assert.Equal(2, Lm.CurrentLevel);
        Assert.Equal("关卡\n2", Txt(Gf.playPanel, "LevelNumTxt"));
        Fx.NoErrors();
    }

    [Fact]
    public void A8_StarsFromInkLeft()
    {
        Start();
        // No level is built; the pass panel is pushed directly and PassLevel is fed the ink
        // values.
        Gf.UIMng.PushPanel(UIPanelType.PassPanel);
        // Boundary pairs pin the thresholds: 66 gives three stars and 65 gives two; 36 gives two
        // and 35 gives one.
        int[] inks = { 66, 35, 36, 65 };
        int[] stars = { 3, 1, 2, 2 };
        for (int i = 0; i < inks.Length; i++)
        {
            Gf.passPanel.PassLevel(inks[i]);
            UnityHost.Step(1f);
            Assert.Equal(stars[i] >= 2, On(Gf.passPanel, "Bg/Star2/on"));
            Assert.Equal(stars[i] >= 3, On(Gf.passPanel, "Bg/Star3/on"));
        }
        Assert.Equal(3, PlayerPrefs.GetInt("StarOfLevel_1")); // the best is kept
        Fx.NoErrors();
    }

    [Fact]
    public void A10_ReplaySkip()
    {
        Start(1, 2);
        Draw(270, 810);
        GameObject first = Lm.currentLevelObj;
        // Replay destroys the played level object and loads the same level fresh, with no lines
        // and full ink.
        Tap(Gf.playPanel, "Top/ReplayBtn", 1.2f);
        Assert.True(first == null);
        Assert.Empty(CurLevel.lineRigidList);
        Assert.Equal("100%", Txt(Gf.playPanel, "Top/InkImg/InkTxt"));
        Assert.Equal(1, Lm.CurrentLevel);
        UnityHost.Step(5f);
        Assert.True(On(Gf.playPanel, "Top/HintHand")); // the second try starts the hint guide
        // Skip moves on to level 2.
        Tap(Gf.playPanel, "SkipBtn", 1.2f);
        Assert.Equal(2, Lm.CurrentLevel);
        Assert.Equal("关卡\n2", Txt(Gf.playPanel, "LevelNumTxt"));
        Fx.NoErrors();
    }

    // Saved progress: level 1 three stars, 2 two, 12 one; highest level 13.
    static void Progress()
    {
        Fx.StartGame();
        PlayerPrefs.SetInt("StarOfLevel_1", 3);
        PlayerPrefs.SetInt("StarOfLevel_2", 2);
        PlayerPrefs.SetInt("StarOfLevel_12", 1);
        // Highest level 13 unlocks chapter 2 (levels 11-20) but not chapter 3.
        PlayerPrefs.SetInt("HighestLevel", 13);
        PlayerPrefs.SetInt("CurrentLevel", 2);
        // Reloading the Start scene makes the game read the saved values; pausing and then tapping
        // Levels opens the levels panel on the current chapter.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Start");
        UnityHost.Step(1.2f);
        Tap(Gf.playPanel, "Top/PauseBtn", 0.6f);
        Tap(Gf.playPanel, "PausePanel/Panel/LevelsBtn", 1.2f);
    }

    [Fact]
    public void A11_Chapters()
    {
        Progress();
        Tap(Gf.levelsPanel, "Top/BackBtn", 1.2f);
        ChapterPanel chapters = Gf.chapterPanel;
        Assert.True(chapters.gameObject.activeSelf);
        Assert.Equal(20, chapters.chapterItemArray.Length);
        ChapterItem c1 = chapters.chapterItemArray[0], c2 = chapters.chapterItemArray[1], c3 = chapters.chapterItemArray[2];
        Assert.Equal("章节2", c2.titleTxt.text);
        Assert.Equal("11-20", c2.levelNumTxt.text);
        // Chapter stars are counted out of 10 levels × 3: chapter 1 has 3 + 2 = 5, and chapter 2
        // has level 12's single star.
        Assert.Equal("5/30", c1.starNumTxt.text);
        Assert.Equal("1/30", c2.starNumTxt.text);
        Assert.False(c2.lockImg.gameObject.activeSelf);
        Assert.True(c3.lockImg.gameObject.activeSelf);
        // Opening chapter 2 shows its levels, starting with level 11.
        UnityHost.Click(c2.chapterBtn);
        UnityHost.Step(1.2f);
        Assert.True(Gf.levelsPanel.gameObject.activeSelf);
        Assert.Equal("章节2", Txt(Gf.levelsPanel, "Rect/Content/TOP/Title"));
        Assert.Equal(11, Gf.levelsPanel.levelItemArray[0].levelId);
        Fx.NoErrors();
    }

    [Fact]
    public void A12_Levels()
    {
        Progress();
        LevelsPanel levels = Gf.levelsPanel;
        Assert.Equal("章节1", Txt(levels, "Rect/Content/TOP/Title"));
        Assert.Equal("5/30", Txt(levels, "Rect/Content/TOP/StarsTxt/Txt"));
        Assert.Equal("关卡:2/10", Txt(levels, "Rect/Content/TOP/LevelsTxt/Txt"));
        // The star bar's fill is the same ratio, 5 / 30 ≈ 0.167.
        Assert.Equal(5f / 30, levels.transform.Find("Rect/Content/TOP/StarsTxt").GetComponent<Image>().fillAmount, 3);
        LevelBtnItem l1 = levels.levelItemArray[0], l2 = levels.levelItemArray[1];
        Assert.True(l1.star3Img.enabled);
        Assert.True(l2.star2Img.enabled && !l2.star3Img.enabled);
        // Level 10 is below the highest level, 13, so it is unlocked.
        Assert.False(levels.levelItemArray[9].lockImg.gameObject.activeSelf);
        Tap(levels, "Rect/Content/NextChapterBtn", 1.2f);
        Assert.Equal("章节2", Txt(levels, "Rect/Content/TOP/Title"));
        Assert.True(levels.levelItemArray[3].lockImg.gameObject.activeSelf); // level 14
        Assert.False(levels.levelItemArray[2].lockImg.gameObject.activeSelf);

        // Level 12 without "DDUnlock": the unlock prompt instead.
        DDTip tipPrefab = Resources.Load<GameObject>("UI/DDTip").GetComponent<DDTip>();
        // The tip prefab's ADUnlockBtn gets three children, State0 to State2, before any tip is
        // created from it.
        for (int i = 0; i < 3; i++)
        {
            Child(tipPrefab.ADUnlockBtn, "State" + i);
        }
        // Item 1 of chapter 2 is level 12. Without DDUnlock, the levels panel stays and the tip
        // appears at full scale. With DDUnlock set to 1, the same click plays level 12.
        UnityHost.Click(levels.levelItemArray[1].levelBtn);
        UnityHost.Step(1.2f);
        Assert.True(levels.gameObject.activeSelf);
        DDTip tip = Object.FindObjectOfType<DDTip>();
        Assert.Equal(Vector3.one, tip.transform.localScale);
        PlayerPrefs.SetInt("DDUnlock", 1);
        UnityHost.Click(levels.levelItemArray[1].levelBtn);
        UnityHost.Step(1.2f);
        Assert.True(Gf.playPanel.gameObject.activeSelf);
        Assert.Equal(12, Lm.CurrentLevel);
        Fx.NoErrors();
    }

    [Fact]
    public void A13_LuckWheel()
    {
        Start();
        Gf.UIMng.PushPanel(UIPanelType.PassPanel);
        LuckPanel luck = Wheel();
        GameObject wheel = luck.gameObject;
        Gf.coinNum = 100;
        // Coins are saved first, so the prefs value checked later reflects only the spin's payout.
        Gf.SaveCoinData();
        wheel.SetActive(true);
        // Each slot shows what it pays: its coins, or the double icon.
        string[] shown = luck.Items.Select(i => i.Find("Two").gameObject.activeSelf ? "x2" : i.Find("Coin/Num").GetComponent<Text>().text).ToArray();
        // An ordinal sort compares character by character, so "+5" comes after "+30", "+50" comes
        // last among the coin labels, and "x2" follows every '+' label.
        Assert.Equal("+10 +10 +15 +15 +30 +5 +50 x2", string.Join(" ", shown.OrderBy(s => s, System.StringComparer.Ordinal)));
        GameObject again = wheel.transform.Find("againBtn").gameObject;
        // Steps in 0.02 s increments until againBtn shows that the first spin has stopped.
        while (!again.activeSelf)
        {
            UnityHost.Step(0.02f);
        }
        // The winning slot is found by matching the selection marker's position, which works
        // because Wheel gave every item a different x.
        Transform won = luck.Items.First(i => i.position == luck.selectItem.position);
        UnityHost.Click(wheel.transform.Find("RewardPanel/closeBtn").gameObject); // closed as it stops: the coins still come
        UnityHost.Step(2f);
        int paid = Gf.coinNum - 100;
        // The payout is the slot's number, or 0 for the double slot, which sets isRewardDouble
        // instead.
        Assert.Equal(won.Find("Two").gameObject.activeSelf ? 0 : int.Parse(won.Find("Coin/Num").GetComponent<Text>().text), paid);
        Assert.Equal(paid == 0, Gf.passPanel.isRewardDouble);
        Assert.Equal(Gf.coinNum, PlayerPrefs.GetInt("currentCoinNum"));
        wheel.SetActive(true);
        UnityHost.Step(14f);
        int before = Gf.coinNum;
        // The second spin through againBtn is expected to cost 30 coins, so adding 30 back must
        // give one of the slot payouts.
        UnityHost.Click(again);
        UnityHost.Step(14f);
        Assert.Contains(Gf.coinNum - before + 30, new[] { 5, 10, 15, 30, 50, 0 });
        Assert.True(wheel.transform.Find("OKBtn").gameObject.activeSelf);
        // OK is expected to close the wheel.
        UnityHost.Click(wheel.transform.Find("OKBtn").gameObject);
        Assert.False(wheel.activeSelf);
        Fx.NoErrors();
    }

    [Fact]
    public void A15_ChallengeUnlock()
    {
        Start(100, 150);
        // DDUnlock is set first, the flag A12 shows is needed to play level 12 from the levels
        // panel.
        PlayerPrefs.SetInt("DDUnlock", 1);
        foreach (int n in new[] { 100, 150 })
        {
            // For each level: load it by id, reach the goal, wait for NextBtn, then go on,
            // allowing 5 s for the transition.
            Lm.LoadLevelById(n);
            ReachGoal();
            UnityHost.Step(1.5f);
            Tap(Gf.passPanel, "Bg/NextBtn", 5f);
        }
        // Passing level 150 makes 151 the highest. The challenge is expected open with state 2 in
        // both the prefs and the main panel. Both challenge buttons should be usable, and the play
        // panel's challenge button should show challengeSprites[1].
        Assert.Equal(151, LevelManager.HIGHEST_LEVEL);
        Assert.Equal(2, PlayerPrefs.GetInt("IsOpenChallenge"));
        Assert.Equal(2, Gf.mainPanel.isOpenChallenge);
        Assert.True(Gf.challengePanel.falldownBtn.interactable && Gf.challengePanel.hitheadBtn.interactable);
        Assert.Same(Lm.challengeSprites[1], Gf.playPanel.transform.Find("ChallengeBtn/Image").GetComponent<Image>().sprite);
        Fx.NoErrors();
    }
}

/*
 * Drives the challenge mode end to end through its UI, with xUnit tests that share the static
 * GameFacade instance and PlayerPrefs. OpenPanel always runs first and brings the game from home
 * to the challenge panel. Falldown, Figure and Hithead then add components to level prefabs before
 * a button loads them. The tests tap objects with UnityHost.Click, deliver contacts and triggers
 * with UnityHost.Contact and Trigger, and advance time. They then check panel text, the saved
 * prefs, coins and object state.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChallengeTests
{
    /// <summary>
    /// Read on every use, so after a scene reload the tests reach the current instance rather than
    /// an old one.
    /// </summary>
    static GameFacade Gf
    {
        get { return GameFacade.Instance; }
    }

    static ChlgPlayPanel Chlg
    {
        get { return GameFacade.Instance.chlgPlayPanel; }
    }

    /// <summary>
    /// The path must name an existing child of the play panel, or Find returns null and the
    /// .gameObject access throws. Click does nothing on an inactive object or on a non-interactable
    /// button. One frame then passes before the caller asserts.
    /// </summary>
    static void Tap(string path)
    {
        UnityHost.Click(Chlg.transform.Find(path).gameObject);
        UnityHost.Frame();
    }

    /// <summary>
    /// Checks activeSelf, not activeInHierarchy, so a child reads as on even while its parent panel
    /// is hidden.
    /// </summary>
    static bool On(string path)
    {
        return Chlg.transform.Find(path).gameObject.activeSelf;
    }

    /// <summary>
    /// Adds components to a child that already exists rather than creating it. With no types it
    /// just returns the child, as the luck wheel items use.
    /// </summary>
    static GameObject Add(Transform parent, string path, params System.Type[] types)
    {
        GameObject go = parent.Find(path).gameObject;
        foreach (System.Type t in types)
        {
            go.AddComponent(t);
        }
        return go;
    }

    // Home, then the challenge panel as MainPanel's challenge button opens it, with `open` challenges unlocked
    // (the buttons locked as the prefab has them) and the play panel's parts hidden as its prefab has them.
    static ChallengePanel OpenPanel(int open, int best = 0)
    {
        Fx.Reset();
        // The unlock count is stored before the scene loads; A14 shows 1 unlocks only the falldown
        // button, and StartHithead passes 2 to unlock hithead too.
        PlayerPrefs.SetInt("IsOpenChallenge", open);
        StartScene.Load();
        UnityHost.Step(1.3f);
        Gf.ScreenDarken(UIPanelType.MainPanel, true);
        UnityHost.Step(1.2f);
        // Written after home is up and before the panel opens; A14 passes 42 and reads it back in
        // the hithead button's text.
        PlayerPrefs.SetInt("HitHeadScore", best);
        Gf.challengePanel.falldownBtn.interactable = false;
        Gf.challengePanel.hitheadBtn.interactable = false;
        // These start hidden, so the On("GOPanel") checks in the tests start from false.
        foreach (string hidden in new[] { "PausePanel", "GOPanel" })
        {
            Chlg.transform.Find(hidden).gameObject.SetActive(false);
        }
        Add(Resources.Load<GameObject>("UI/Effect/coinAnim").transform, "Num", typeof(Text));
        // Opens the panel through MainPanel's own button, so its click handlers run as in play.
        UnityHost.Click(Gf.mainPanel.transform.Find("ChallengeBtn").gameObject);
        UnityHost.Step(1.2f);
        return Gf.challengePanel;
    }

    // A falldown level as its prefab holds it: drawing, ball behaviours off until the intro ends, a continue point, the goal.
    static void Falldown(int n)
    {
        // Resources.Load returns the prefab asset itself, so every component added here is in each
        // clone later loaded, such as "falldown1(Clone)".
        GameObject prefab = Resources.Load<GameObject>("ChallengeLevels/falldown" + n);
        ChallengeLevel level = prefab.AddComponent<ChallengeLevel>();
        // Both stay off until the intro ends; A16 asserts both enabled after 7 s.
        level.enabled = false;
        prefab.AddComponent<ChallengePhysicsLine>().enabled = false;
        // A kinematic body moves only by MovePosition, so the ball waits at (0,2,0) until drawing
        // releases it.
        level.ball.isKinematic = true;
        level.ball.transform.position = new Vector3(0, 2, 0);
        level.ball.gameObject.AddComponent<CircleCollider2D>();
        level.ball.gameObject.AddComponent<NormalBall>().enabled = false;
        level.ball.gameObject.AddComponent<CameraFollow>().enabled = false;
        // A kinematic body at y -8; A16 expects it turned dynamic about a second after the first
        // line.
        GameObject body = Add(prefab.transform, "Box", typeof(Rigidbody2D), typeof(ScreenActiveObj));
        body.transform.position = new Vector3(0, -8, 0);
        body.GetComponent<Rigidbody2D>().isKinematic = true;
        body.GetComponent<ScreenActiveObj>().enabled = false;
        level.initRigidbodys = new[] { body.GetComponent<Rigidbody2D>() };
        // The continue point sits at y -30; A16 expects a revive to put the ball at (0,-30).
        level.continuePoints = new[] { Add(prefab.transform, "Point", typeof(BoxCollider2D)).transform };
        level.continuePoints[0].position = new Vector3(0, -30, 0);
        // The "Finish" tag is what PassFalldown's trigger with the goal relies on.
        Add(prefab.transform, "Goal", typeof(BoxCollider2D)).tag = "Finish";
    }

    // A figure: ChallengeItem, its ChallengeMan and the man's parts (Obstacle colliders named "...point").
    static ChallengeItem Figure(string name)
    {
        GameObject fig = Resources.Load<GameObject>("Figures/" + name);
        ChallengeItem item = fig.AddComponent<ChallengeItem>();
        item.animObjs = new Transform[0];
        ChallengeMan man = Add(fig.transform, "Man", typeof(ChallengeMan)).GetComponent<ChallengeMan>();
        man.animObjs = new Transform[0];
        man.hurtBoom.AddComponent<SpriteRenderer>();
        // The part's enum name plus "point" names the child, e.g. Part.Head gives "Headpoint",
        // which Hit finds as "Man/Headpoint".
        foreach (Part p in new[] { Part.Head, Part.Body, Part.Pole })
        {
            Obstacle o = Add(man.transform, p + "point", typeof(BoxCollider2D), typeof(Obstacle)).GetComponent<Obstacle>();
            o.part = p;
            o.challengeMan = man;
        }
        return item;
    }

    // The hithead level: figures by the Spawner, blocks by the BlockSpawner, the ball, the floor and the red box.
    static void Hithead()
    {
        GameObject prefab = Resources.Load<GameObject>("ChallengeLevels/hithead1");
        prefab.AddComponent<ChallengeLevel>().challengeType = ChallengeType.hithead;
        Spawner spawner = prefab.AddComponent<Spawner>();
        spawner.spawners = new[] { Figure("ManA"), Figure("ManB") };
        BlockSpawner blocks = Add(prefab.transform, "Blocks", typeof(BlockSpawner)).GetComponent<BlockSpawner>();
        Transform square = blocks.transform.Find("squarePrefab"), danger = blocks.transform.Find("dangerPrefab");
        square.gameObject.AddComponent<SpriteRenderer>();
        square.gameObject.AddComponent<BoxCollider2D>();
        danger.gameObject.AddComponent<SpriteRenderer>();
        Add(danger, "Edge", typeof(SpriteRenderer), typeof(BoxCollider2D));
        Add(blocks.transform, "translatePrefab", typeof(Rigidbody2D), typeof(PhysicsAnim));
        ChallengeHitHead hh = prefab.AddComponent<ChallengeHitHead>();
        Fx.Set(hh, "spawner", spawner);
        Fx.Set(hh, "blockSpawner", blocks);
        hh.normalSkin = Resources.Load<Sprite>("Skins/normal");
        hh.fireSkin = Resources.Load<Sprite>("Skins/fire");
        hh.ball.gameObject.AddComponent<HitHeadBall>();
        hh.ball.gameObject.AddComponent<CircleCollider2D>().radius = 0.25f;
        // Kinematic until the first tap; A17 asserts the tap frees it with upward velocity.
        hh.ball.GetComponent<Rigidbody2D>().isKinematic = true;
        // The "Floor" tag matters: A17 shows the game-over panel only after the ball touches this
        // object once time is out.
        Add(prefab.transform, "Floor", typeof(BoxCollider2D)).tag = "Floor";
        Add(prefab.transform, "RedBox", typeof(BoxCollider2D));
    }

    static ChallengeHitHead StartHithead()
    {
        // UnityHost.Reset destroys without messages: drop what an earlier test's round left on the static dispatcher.
        ((System.Collections.IDictionary)typeof(GameEventDispatcher).GetField("listeners", System.Reflection.BindingFlags.NonPublic
            | System.Reflection.BindingFlags.Instance).GetValue(ChallengeHitHead.EventDispatcher)).Clear();
        ChallengePanel panel = OpenPanel(2);
        Hithead();
        UnityHost.Click(panel.hitheadBtn);
        UnityHost.Step(1.2f);
        return ChallengeHitHead.Instance;
    }

    static void Hit(ChallengeHitHead hh, Part part)
    {
        // The first child of "original" is the figure in play. Contact sends OnCollisionEnter2D to
        // the ball naming the part, then to the part naming the ball. The part's BoxCollider2D is
        // found, so no blank collider is added.
        Transform fig = hh.transform.Find("original").GetChild(0);
        UnityHost.Contact(hh.ball.gameObject, fig.Find("Man/" + part + "point").gameObject);
        UnityHost.Step(1.5f);
    }

    [Fact]
    public void A14_ChallengePanel()
    {
        ChallengePanel panel = OpenPanel(1, 42);
        Falldown(1);
        Transform btns = panel.transform.Find("Rect/Content/ThemeRect/ChallengeBtns");
        Assert.Equal("挑战 1/6", btns.GetChild(0).Find("LevelTxt").GetComponent<Text>().text);
        Assert.Equal("最高得分：42", btns.GetChild(1).Find("LevelTxt").GetComponent<Text>().text);
        Assert.True(panel.falldownBtn.interactable);
        Assert.False(panel.hitheadBtn.interactable);
        UnityHost.Click(panel.falldownBtn);
        UnityHost.Step(1.2f);
        // The play panel, not the challenge panel, is now on top of the UI stack.
        Assert.Same(Chlg, Gf.UIMng.panelStack.Peek());
        Assert.Equal(ChallengeType.falldown, Chlg.challengeType);
        Assert.Equal("下落1/6", Chlg.transform.Find("Top/Tips").GetComponent<Text>().text);
        Assert.Equal("falldown1(Clone)", Gf.LevelMng.currentLevelObj.name);
        Assert.Equal(GameModel.challenge, Gf.LevelMng.gameModel);
        Fx.NoErrors();
    }

    // Passes the current falldown level; the play panel's luck wheel (eight items) is built on first use.
    // With `again`, the wheel spins out and "again" is refused with 20 coins, bought with 100, then OK closes it.
    static void PassFalldown(ChallengeLevel level, bool again = false)
    {
        GameObject luck = Chlg.transform.Find("LuckPanel").gameObject;
        LuckPanel wheel = luck.GetComponent<LuckPanel>();
        // The wheel's items are built on the first pass only; a later pass reuses them.
        if (wheel.Items.Length == 0)
        {
            wheel.Items = new RectTransform[8];
            for (int i = 0; i < 8; i++)
            {
                wheel.Items[i] = Add(luck.transform, "Item" + i).GetComponent<RectTransform>();
            }
        }
        // The ball's CircleCollider2D and the goal's BoxCollider2D are the colliders each side
        // receives in OnTriggerEnter2D.
        UnityHost.Trigger(level.ball.gameObject, level.transform.Find("Goal").gameObject);
        UnityHost.Step(1.2f);
        Assert.True(luck.activeSelf);
        if (again)
        {
            UnityHost.Step(14f);
            Gf.coinNum = 20;
            // With 20 coins the buy is refused and the tip window shows. With 100 the stored coins
            // fall to 70, so a retry costs 30. The spin's reward is then the coins above 70.
            Tap("LuckPanel/againBtn");
            Assert.True(Gf.passPanel.tipWindow.activeSelf);
            Gf.coinNum = 100;
            Tap("LuckPanel/againBtn");
            Assert.Equal(70, PlayerPrefs.GetInt("currentCoinNum"));
            UnityHost.Step(14f);
            Assert.Contains(Gf.coinNum - 70, new[] { 5, 10, 15, 30, 50, 0 });
            Tap("LuckPanel/OKBtn");
        }
        else
        {
            Tap("LuckPanel/RewardPanel/closeBtn");
        }
        UnityHost.Step(5f);
    }

    [Fact]
    public void A16_Falldown()
    {
        ChallengePanel panel = OpenPanel(1);
        Falldown(5);
        Falldown(6);
        Gf.UpdateCoins(300);
        // Level 5 loads first; passing it moves to falldown6 and stores "6,1,1,1,1".
        Gf.LevelMng.ChallengeCurLevel1 = 5;
        UnityHost.Click(panel.falldownBtn);
        UnityHost.Step(1.2f);
        ChallengeLevel level = Gf.LevelMng.currentLevelObj.GetComponent<ChallengeLevel>();
        // The camera starts far below, at -69.11, and is back at 0 when the 7 s intro ends.
        Assert.Equal(-69.11f, Gf.mainCamera.transform.position.y);
        UnityHost.Step(7f);
        Assert.Equal(0f, Gf.mainCamera.transform.position.y);
        Assert.True(level.enabled && level.GetComponent<ChallengePhysicsLine>().enabled);
        // One screen drag draws one line, which releases the ball while the box stays kinematic
        // for a moment.
        UnityHost.MouseDown(new Vector3(300, 700, 0));
        UnityHost.Frame();
        UnityHost.MouseMove(new Vector3(700, 700, 0));
        UnityHost.Frame();
        UnityHost.MouseUp(new Vector3(700, 700, 0));
        UnityHost.Frame();
        Assert.Single(level.lineRigidList);
        Assert.False(level.ball.isKinematic);
        Assert.True(level.initRigidbodys[0].isKinematic);
        UnityHost.Step(1f);
        Assert.True(Gf.mainCamera.transform.position.y < -3f);
        Assert.False(level.initRigidbodys[0].isKinematic);
        Tap("Menu/EraserBtn");
        Assert.Empty(level.lineRigidList);
        // The 300 coins have fallen to 200 by the time the eraser has cleared the line.
        Assert.Equal(200, Gf.coinNum);
        UnityHost.Trigger(level.ball.gameObject, level.continuePoints[0].gameObject);
        // GOPanel stays hidden through the first two replays. After the third it shows and the
        // level is gone; YesBtn then revives at the continue point (0,-30).
        for (int i = 0; i < 3; i++)
        {
            Assert.False(On("GOPanel"));
            Tap("Menu/ReplayBtn");
            UnityHost.Step(7.5f);
        }
        Assert.True(On("GOPanel") && On("GOPanel/Panel/Falldown"));
        Assert.True(Gf.LevelMng.currentLevelObj == null);
        Tap("GOPanel/Bottom/YesBtn");
        level = Gf.LevelMng.currentLevelObj.GetComponent<ChallengeLevel>();
        Assert.Equal(new Vector2(0, -30), level.ball.position);
        UnityHost.Step(7f);
        PassFalldown(level);
        Assert.Equal("falldown6(Clone)", Gf.LevelMng.currentLevelObj.name);
        Assert.Equal("6,1,1,1,1", PlayerPrefs.GetString("ChallengeCurLevel"));
        UnityHost.Step(4f);
        PassFalldown(Gf.LevelMng.currentLevelObj.GetComponent<ChallengeLevel>(), true);
        Assert.Same(panel, Gf.UIMng.panelStack.Peek());
        Assert.Equal(6, Gf.LevelMng.ChallengeCurLevel1);
        Fx.NoErrors();
    }

    [Fact]
    public void A17_Hithead()
    {
        ChallengeHitHead hh = StartHithead();
        int coins = Gf.coinNum;
        Rigidbody2D ball = hh.ball.GetComponent<Rigidbody2D>();
        UnityHost.MouseDown(new Vector3(540, 900, 0));
        UnityHost.Frame();
        // The tap at (540,900) starts the round and launches the ball upward.
        Assert.True(Chlg.isStarted && !ball.isKinematic && ball.velocity.y > 0);
        hh.ball.GetComponent<HitHeadBall>().ballTrail = null; // wraps across the right edge with no trail
        // Placed at x 20, past the right edge, the ball shows up at negative x within 0.05 s.
        hh.ball.position = new Vector3(20, 0, 0);
        UnityHost.Step(0.05f);
        Assert.True(hh.ball.position.x < 0);
        // A head hit scores 2 and adds 2 coins with a 10 s time bar. A body hit adds 1 (score 3)
        // and the bar gets shorter.
        Hit(hh, Part.Head);
        Assert.Equal("2", Chlg.scoreTxt.text);
        Assert.Equal(coins + 2, PlayerPrefs.GetInt("currentCoinNum"));
        Assert.Equal(10f, Chlg.challengeTimeProgress.totalTime);
        Assert.NotEmpty(hh.blockObjects);
        Hit(hh, Part.Body);
        Assert.Equal("3", Chlg.scoreTxt.text);
        Assert.Equal("" + (coins + 3), Chlg.coinTxt.text);
        Assert.True(Chlg.challengeTimeProgress.totalTime < 10f);
        // Stepping to 3 s left turns the bar red. Once it runs out the round waits for the floor
        // contact before showing the game-over panel.
        UnityHost.Step(Chlg.challengeTimeProgress.totalTime - 3f);
        Assert.Equal(Color.red, Chlg.challengeTimeProgress.timeImg.color);
        UnityHost.Step(3.2f);
        Assert.True(hh.isTimeOut && !On("GOPanel"));
        UnityHost.Contact(hh.ball.gameObject, hh.transform.Find("Floor").gameObject);
        UnityHost.Frame();
        Assert.True(On("GOPanel/Panel/Hithead"));
        Assert.Equal("3", Chlg.transform.Find("GOPanel/Panel/Hithead/Score").GetComponent<Text>().text);
        Assert.Equal(3, PlayerPrefs.GetInt("HitHeadScore"));
        // YesBtn keeps the score of 3; the RedBox contact then ends the round and stores the new
        // best, 4.
        Tap("GOPanel/Bottom/YesBtn");
        hh = ChallengeHitHead.Instance;
        Assert.Equal("3", Chlg.scoreTxt.text);
        Hit(hh, Part.Body);
        Assert.Equal("4", Chlg.scoreTxt.text);
        UnityHost.Contact(hh.ball.gameObject, hh.transform.Find("RedBox").gameObject);
        Assert.Equal(4, PlayerPrefs.GetInt("HitHeadScore"));
        Fx.NoErrors();
    }

    // Scoring by part with the perfect streak and fire skin; a retry, a round after a revive left through the pause
    // panel and a replay from the pause panel start afresh (score, hits and so the time bar).
    [Fact]
    public void Hithead_PerfectStreakAndNewRounds()
    {
        ChallengeHitHead hh = StartHithead();
        SpriteRenderer skin = hh.ball.GetComponent<SpriteRenderer>();
        // Pole hits add 3, 6 and 9 as the streak grows, giving totals 3, 9 and 18, and the fire
        // skin goes on. A body hit then adds 1 (19), ends the streak and restores the normal skin.
        foreach (int total in new[] { 3, 9, 18 })
        {
            Hit(hh, Part.Pole);
            Assert.Equal("" + total, Chlg.scoreTxt.text);
        }
        Assert.Equal("完美 + 3", Chlg.perfectTxt.text);
        Assert.Same(hh.fireSkin, skin.sprite);
        Hit(hh, Part.Body);
        Assert.Equal("19", Chlg.scoreTxt.text);
        Assert.Equal("", Chlg.perfectTxt.text);
        Assert.Same(hh.normalSkin, skin.sprite);
        UnityHost.Contact(hh.ball.gameObject, hh.transform.Find("RedBox").gameObject);
        UnityHost.Step(4.6f);
        // NoBtn starts a fresh round: a body hit reads 1 and the bar is back at 10 s.
        Tap("GOPanel/Bottom/NoBtn");
        hh = ChallengeHitHead.Instance;
        Hit(hh, Part.Body);
        Assert.Equal("1", Chlg.scoreTxt.text);
        Assert.Equal(10f, Chlg.challengeTimeProgress.totalTime);
        UnityHost.Contact(hh.ball.gameObject, hh.transform.Find("RedBox").gameObject);
        Tap("GOPanel/Bottom/YesBtn");
        Tap("Top/PauseBtn");
        Tap("PausePanel/Panel/LevelsBtn");
        UnityHost.Step(1.2f);
        UnityHost.Click(Gf.challengePanel.hitheadBtn);
        UnityHost.Step(1.2f);
        // A round entered again from the levels list starts at 1, not from the revived score.
        Hit(ChallengeHitHead.Instance, Part.Body);
        Assert.Equal("1", Chlg.scoreTxt.text);
        Tap("Top/PauseBtn");
        Tap("PausePanel/Panel/ReplayBtn");
        UnityHost.Step(1f);
        Assert.Equal("", Chlg.scoreTxt.text);
        Fx.NoErrors();
    }

    [Fact]
    public void A18_ChallengePause()
    {
        ChallengePanel panel = OpenPanel(1);
        Falldown(1);
        UnityHost.Click(panel.falldownBtn);
        UnityHost.Step(8f);
        GameObject first = Gf.LevelMng.currentLevelObj;
        Tap("Top/PauseBtn");
        Assert.Equal(0f, Time.timeScale);
        // At time scale 0 the pause panel still reaches full scale within 0.6 s.
        UnityHost.Step(0.6f);
        Assert.Equal(Vector3.one, Chlg.transform.Find("PausePanel/Panel").localScale);
        Tap("PausePanel/Panel/AudioBtn");
        Tap("PausePanel/Panel/MusicBtn");
        Assert.True(Gf.isNormalOff && Gf.isMusicOff && On("PausePanel/Panel/AudioBtn/Off") && !On("PausePanel/Panel/MusicBtn/On"));
        Tap("PausePanel/Panel/ContinueBtn");
        Assert.True(Time.timeScale == 1f && !On("PausePanel"));
        Tap("Top/PauseBtn");
        Tap("PausePanel/Panel/ReplayBtn");
        UnityHost.Step(1f);
        // Replay destroys the first level (Unity's == null holds after Destroy) and loads a new
        // one.
        Assert.True(first == null && Gf.LevelMng.currentLevelObj != null && !On("PausePanel"));
        UnityHost.Step(7f);
        Tap("Top/PauseBtn");
        Tap("PausePanel/Panel/LevelsBtn");
        UnityHost.Step(1.2f);
        Assert.Same(panel, Gf.UIMng.panelStack.Peek());
        Assert.True(Gf.LevelMng.currentLevelObj == null);
        UnityHost.Click(panel.falldownBtn);
        UnityHost.Step(1.2f);
        Tap("Top/PauseBtn");
        // HomeBtn returns to the main panel and restores time scale 1.
        Tap("PausePanel/Panel/HomeBtn");
        UnityHost.Step(1.2f);
        Assert.Same(Gf.mainPanel, Gf.UIMng.panelStack.Peek());
        Assert.Equal(1f, Time.timeScale);
        Fx.NoErrors();
    }
}

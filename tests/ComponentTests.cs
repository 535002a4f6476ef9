/*
 * Drives single animation, tween, timer, physics, outline, camera and helper components through a
 * simulated Unity host, with one xUnit fact per group. Each fact first calls Fx.Reset so the world
 * and the random seed start fresh. Components are built through Make so their fields are filled
 * before they wake. Time then advances with UnityHost.Step or Frame, and the test asserts on the
 * visible result. Each fact ends with Fx.NoErrors, so any error logged along the way fails it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
    /// <summary>
    /// Builds n separate sprites named s0, s1 and so on; the tests compare them with Assert.Same,
    /// so each index must be its own reference.
    /// </summary>
    static Sprite[] Sprites(int n)
    {
        Sprite[] sprites = new Sprite[n];
        for (int i = 0; i < n; i++)
        {
            sprites[i] = new Sprite { name = "s" + i };
        }
        return sprites;
    }

    /// <summary>
    /// Creates an inactive object, adds a SpriteRenderer and then T, runs setup, and only after
    /// that activates it. This way T's Awake and OnEnable run with the fields already filled, as
    /// inspector values would be. The SpriteRenderer comes first so setup and T's wake code can
    /// fetch it.
    /// </summary>
    static T Make<T>(string name, System.Action<T> setup) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.AddComponent<SpriteRenderer>();
        T component = go.AddComponent<T>();
        setup(component);
        go.SetActive(true);
        return component;
    }

    [Fact]
    public void C1_SpriteSequences()
    {
        Fx.Reset();
        Sprite[] sprites = Sprites(3);
        StarAnim star = Make<StarAnim>("Star", a =>
        {
            // StarAnim's fields are private, so they are set by name through Fx.Set; a misspelled
            // name makes GetField return null and the call throw.
            Fx.Set(a, "spriteRender", a.GetComponent<SpriteRenderer>());
            Fx.Set(a, "norlAnimSprites", new List<Sprite>(sprites));
            Fx.Set(a, "animSpeed", 0.1f);
            Fx.Set(a, "playTimeLength", 1f);
        });
        SpriteRenderer starRenderer = star.GetComponent<SpriteRenderer>();
        // At 0.1 s per frame, 0.15 s falls in the second frame, so sprites[1] is expected.
        UnityHost.Step(0.15f);
        Assert.Same(sprites[1], starRenderer.sprite);
        // At 1.35 s in total, past the 1 s playTimeLength, the object is expected destroyed;
        // Unity's overloaded == makes a destroyed component compare equal to null.
        UnityHost.Step(1.2f);
        Assert.True(star == null);

        NPCAnim npc = Make<NPCAnim>("NPC", a => { a.norlAnimSprites = sprites; a.animSpeed = 0.1f; });
        // 0.25 s at 0.1 s per frame lands on index 2; another 0.1 s reaches 0.35 s, and the
        // three-sprite loop is expected to wrap back to index 0.
        UnityHost.Step(0.25f);
        Assert.Same(sprites[2], npc.GetComponent<SpriteRenderer>().sprite);
        UnityHost.Step(0.1f);
        Assert.Same(sprites[0], npc.GetComponent<SpriteRenderer>().sprite);

        Sprite end = new Sprite();
        StickManAnim man = Make<StickManAnim>("Man", a =>
        {
            Fx.Set(a, "spriteRender", a.GetComponent<SpriteRenderer>());
            Fx.Set(a, "norlAnimSprites", new List<Sprite>(sprites));
            Fx.Set(a, "endAnimSprite", end);
            Fx.Set(a, "animSpeed", 0.1f);
        });
        UnityHost.Step(0.28f);
        Assert.Same(sprites[1], man.GetComponent<SpriteRenderer>().sprite);
        // Pressing A is expected to stop the loop and leave endAnimSprite showing.
        UnityHost.KeyDown(KeyCode.A);
        UnityHost.Step(0.5f);
        Assert.Same(end, man.GetComponent<SpriteRenderer>().sprite);

        MirrorAnim mirror = Make<MirrorAnim>("Mirror", a => a.endSprite = end);
        // One frame lets Start run before PlayAnim is called directly.
        UnityHost.Frame();
        mirror.PlayAnim();
        Assert.Same(end, mirror.GetComponent<SpriteRenderer>().sprite);

        GameObject voice = new GameObject("Voice");
        StereoAnim stereo = Make<StereoAnim>("Stereo", a =>
        {
            a.spriteRenderer = a.GetComponent<SpriteRenderer>();
            a.anim = a.gameObject.AddComponent<Animation>();
            a.voice = new[] { voice };
        });
        stereo.anim.Play();
        // SendMessage calls PlayAnim by name; the tint, the stopped Animation and the deactivated
        // voice object are then checked together.
        stereo.gameObject.SendMessage("PlayAnim");
        Assert.Equal(146 / 255f, stereo.spriteRenderer.color.r, 3);
        Assert.False(stereo.anim.isPlaying);
        Assert.False(voice.activeSelf);
        Fx.NoErrors();
    }

    [Fact]
    public void C1_Tweens()
    {
        Fx.Reset();
        Rotate rotate = Make<Rotate>("Rotate", a => a.speed = 2);
        UnityHost.Step(0.1f);
        // Expects -10 degrees about z after 0.1 s, so the turn runs in the negative direction.
        Assert.Equal(-10f, rotate.transform.localEulerAngles.z, 3);

        SleepZZZAnim zzz = Make<SleepZZZAnim>("ZZZ", a => { a.isMoveAnim = true; a.endPos = new Vector3(0, 2, 0); a.moveTime = 1; });
        UnityHost.Step(0.5f);
        // Halfway through a 1 s move to y = 2, the wide range accepts any easing, as long as the
        // move has begun and not finished.
        Assert.InRange(zzz.transform.position.y, 0.5f, 1.9f);

        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(4, 0, 0);
        ChallengeSleepAnim sleep = Make<ChallengeSleepAnim>("Sleep", a =>
        {
            a.isMoveAnim = a.isScaleAnim = true;
            a.endPos = target.transform;
            a.endScale = Vector3.one * 2;
            a.moveTime = a.scaleTime = 1;
        });
        sleep.StartAnim();
        // Near the end of the first second the object should be at the target's x = 4 and nearly
        // transparent; one second later it is expected back near the origin and opaque.
        UnityHost.Step(0.98f);
        Assert.True(sleep.transform.position.x > 3.9f);
        Assert.True(sleep.GetComponent<SpriteRenderer>().color.a < 0.1f);
        UnityHost.Step(1f);
        Assert.True(sleep.transform.position.x < 0.5f);
        Assert.True(sleep.GetComponent<SpriteRenderer>().color.a > 0.9f);
        // EndAnim is expected to deactivate the object, not destroy it.
        sleep.EndAnim();
        Assert.False(sleep.gameObject.activeSelf);

        CoinCurveAnim coin = Make<CoinCurveAnim>("Coin", a => a.p2T = target.transform);
        UnityHost.Step(1f);
        // The target is at y = 0 like the start, so y above 0.1 after 1 s shows that the path
        // curves upward instead of running straight.
        Assert.True(coin.transform.position.y > 0.1f);
        UnityHost.Step(0.7f);
        // By 1.7 s the coin is expected hidden and moved back to the origin.
        Assert.False(coin.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, coin.transform.position);

        CoinEffect effect = Make<CoinEffect>("Effect", a =>
        {
            a.coinSprites = new[] { new GameObject("c0").transform, new GameObject("c1").transform };
            a.firstPositons = new[] { Vector3.up, Vector3.down };
            a.targetCoinTrans = target.transform;
            a.panelAlpha = a.gameObject.AddComponent<CanvasGroup>();
        });
        // A frame runs first so Start happens before PlayEffect; after 2.5 s the last coin must
        // sit exactly on the target and the panel must be fully faded.
        UnityHost.Frame();
        effect.PlayEffect();
        UnityHost.Step(2.5f);
        Assert.Equal(target.transform.position, effect.coinSprites[1].position);
        Assert.Equal(0f, effect.panelAlpha.alpha);

        ScrollbarHide hide = Make<ScrollbarHide>("Scroll", a => a.canvasGroup = a.gameObject.AddComponent<CanvasGroup>());
        hide.canvasGroup.alpha = 1;
        // No scroll input is given, so the fade is expected to start on its own within 0.5 s.
        UnityHost.Step(0.5f);
        Assert.True(hide.canvasGroup.alpha < 1);
        hide.move(); // scrolled again: the fade stops
        UnityHost.Frame();
        Assert.Equal(1f, hide.canvasGroup.alpha);
        Fx.NoErrors();
    }

    [Fact]
    public void C1_TimersAndBodies()
    {
        Fx.Reset();
        ParticleTimer timer = Make<ParticleTimer>("Particle", a => a.duration = 0.5f);
        // Still alive at 0.4 s of a 0.5 s duration, and destroyed by 0.6 s.
        UnityHost.Step(0.4f);
        Assert.True(timer != null);
        UnityHost.Step(0.2f);
        Assert.True(timer == null);

        SleepStart sleeper = Make<SleepStart>("Sleeper", a =>
        {
            // The guard avoids adding a second body when the object already has one.
            if (a.GetComponent<Rigidbody2D>() == null)
            {
                a.gameObject.AddComponent<Rigidbody2D>();
            }
        });
        Rigidbody2D body = sleeper.GetComponent<Rigidbody2D>();
        // The body stays kinematic until Simulate, so 0.2 s leaves y at 0; after Simulate, gravity
        // takes it below 0.
        UnityHost.Step(0.2f);
        Assert.True(body.isKinematic);
        Assert.Equal(0f, sleeper.transform.position.y);
        sleeper.Simulate();
        UnityHost.Step(0.2f);
        Assert.True(sleeper.transform.position.y < 0);

        PhysicsAnim mover = Make<PhysicsAnim>("Mover", a =>
        {
            a.myRigidbody = a.gameObject.AddComponent<Rigidbody2D>();
            a.myRigidbody.isKinematic = true;
            a.targetPos = new Vector3(1, 0, 0);
            a.speed = 1;
        });
        // At speed 1 toward x = 1, about half the way is covered after 0.5 s; a further second
        // must not carry it past the target.
        UnityHost.Step(0.5f);
        Assert.InRange(mover.transform.position.x, 0.4f, 0.6f);
        UnityHost.Step(1f);
        Assert.InRange(mover.transform.position.x, 0.4f, 1f);
        Fx.NoErrors();
    }

    [Fact]
    public void C2_OutlineAndCameraFit()
    {
        Fx.Reset();
        GameObject box = new GameObject("Box");
        box.transform.position = new Vector3(1, 1, 0);
        box.transform.localScale = new Vector3(1.5f, 1, 1);
        BoxCollider2D collider = box.AddComponent<BoxCollider2D>();
        // Worked corners: the center is position plus offset times scale, (1, 2), and the half
        // extents are size times scale over two, (1.5, 0.5). So corner 0 is (-0.5, 1.5) and the
        // opposite corner 2 is (2.5, 2.5), in world coordinates, with a fifth point repeating the
        // first.
        collider.size = new Vector2(2, 1);
        collider.offset = new Vector2(0, 1);
        box.AddComponent<ColliderLine>();
        UnityHost.Frame();
        LineRenderer line = box.GetComponent<LineRenderer>();
        Assert.Equal(5, line.positionCount);
        Assert.Equal(new Vector3(-0.5f, 1.5f, 0), line.GetPosition(0));
        Assert.Equal(new Vector3(2.5f, 2.5f, 0), line.GetPosition(2));
        Assert.Equal(line.GetPosition(0), line.GetPosition(4));

        // A square polygon away from the origin: four corners and the closing one, in the object's space.
        GameObject square = new GameObject("Square");
        // The position (3, 3) never shows up in the line points, because this line stays in local
        // space.
        square.transform.position = new Vector3(3, 3, 0);
        square.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
        square.AddComponent<ColliderLine>();
        UnityHost.Frame();
        line = square.GetComponent<LineRenderer>();
        Assert.False(line.useWorldSpace);
        Assert.Equal(5, line.positionCount);
        Assert.Equal(new Vector3(1, 0, 0), line.GetPosition(3));
        Assert.Equal(Vector3.zero, line.GetPosition(4));

        GameObject cam = new GameObject("Camera");
        cam.SetActive(false);
        cam.AddComponent<Camera>();
        // The camera object stays inactive until viewSize is set, so the component's wake code
        // sees the size and registers itself as Instance.
        Albeza.CameraEx fit = cam.AddComponent<Albeza.CameraEx>();
        fit.viewSize = new Vector2(10, 10);
        cam.SetActive(true);
        Assert.Same(fit, Albeza.CameraEx.Instance);
        // The expected size is viewSize divided by 1080 / 1920, then halved: 10 / 0.5625 × 0.5 ≈
        // 8.889.
        Assert.Equal(10 / (1080f / 1920f) * 0.5f, fit.Camera.orthographicSize, 3);
        Fx.NoErrors();
    }

    /// <summary>
    /// An empty plain class, used only as the type argument of the non-component Singleton.
    /// </summary>
    class Counter
    {
    }

    /// <summary>
    /// A component singleton: the first Instance is kept, and a copy added later is expected to be
    /// destroyed within a frame.
    /// </summary>
    class Keeper : Five.Singleton<Keeper>
    {
    }

    [Fact]
    public void C3_Helpers()
    {
        Fx.Reset();
        Vector2f p = new Vector2f(0, 0), q = new Vector2f(1, 0), r = new Vector2f(0, 1);
        // The closed list has three pairs, beginning with the wrap-around pair (last, first) = (r,
        // p); passing false drops that pair and leaves two.
        List<Pair2f> loop = Pair2f.GetList(new List<Vector2f> { p, q, r });
        Assert.Equal(3, loop.Count);
        Assert.Same(r, loop[0].A);
        Assert.Same(p, loop[0].B);
        Assert.Equal(2, Pair2f.GetList(new List<Vector2f> { p, q, r }, false).Count);
        // Triples wrap at both ends: the first starts at r, and the third runs from q to p.
        List<Pair3f> triples = Pair3f.GetList(new List<Vector2f> { p, q, r });
        Assert.Same(r, triples[0].A);
        Assert.Same(q, triples[2].A);
        Assert.Same(p, triples[2].C);
        // Push moves q by 2 along angle π/2, and loop[1].B is the same q object, so the pair reads
        // y = 2.
        q.Push(Mathf.PI / 2, 2);
        Assert.Equal(2f, loop[1].B.GetY(), 4);
        // Atan2 of r from p is π/2 because r lies straight above p, at distance 1.
        Assert.Equal(Mathf.PI / 2, Vector2f.Atan2(r, p), 4);
        Assert.Equal(1f, Vector2f.Distance(r, p), 4);

        TimeHelper stopwatch = TimeHelper.Create();
        // With timeScale at 0, a reading near 500 after 0.5 s shows that the helper counts
        // unscaled time in milliseconds.
        Time.timeScale = 0;
        UnityHost.Step(0.5f);
        Assert.InRange(stopwatch.Get(), 499f, 501f);

        Assert.Same(Singleton<Counter>.instance, Singleton<Counter>.instance);
        Keeper keeper = Keeper.Instance;
        Assert.Same(keeper, Keeper.Instance);
        // A second Keeper is expected destroyed on the next frame, while the first one survives.
        Keeper second = new GameObject("Second").AddComponent<Keeper>();
        UnityHost.Frame();
        Assert.True(second == null);
        Assert.True(keeper != null);
        Fx.NoErrors();
    }
}

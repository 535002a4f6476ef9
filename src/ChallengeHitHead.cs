/*
 * Runs one round of the ball-hitting challenge. Each "touch_obstacle" event from the shared static
 * dispatcher scores the hit and replays the score and perfect-streak animation on the panel. It
 * then clears the current blocks, restarts the per-hit countdown, flips the spawner side, flies
 * coins to the counter and spawns blocks for the stage. After that the touched item retracts and
 * the next one spawns. The countdown reports every tick through OnTimeChanged, which ends the game
 * once time has run out and isOnFloor is set. Awake reads GameFacade.Instance.chlgPlayPanel, so
 * that panel must already exist, and Instance points at the live round until OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 碰球挑战模式
/// </summary>
public class ChallengeHitHead : MonoBehaviour
{
    /// <summary>
    /// Static, so obstacle code can raise events without a reference to this component; Awake adds
    /// the listener and OnDestroy removes it, so only a live round reacts.
    /// </summary>
    public static readonly GameEventDispatcher EventDispatcher = new GameEventDispatcher();

    public static ChallengeHitHead Instance;

    public Sprite normalSkin;
    public Sprite fireSkin;
    public Transform ball;
    private Transform ballPs;
    private SpriteRenderer ballSprite;
    private TrailRenderer ballTrail;

    [SerializeField]
    private Spawner spawner;

    [SerializeField]
    private BlockSpawner blockSpawner;

    /// <summary>
    /// Count of consecutive Pole hits, raised in UpdateScore's tween callback; it feeds the Pole
    /// score, e.g. after two Pole hits in a row the next one is worth 3 + 2 * 3 = 9.
    /// </summary>
    private int perfectContinuousCount;
    public bool isTimeOut = false; //是否超时：碰撞之前已经超时
    public bool isOnFloor = false; //是否直接碰地
    public bool isFinish = false; //表示是否游戏结束

    private bool isChangeSkin = false;

    private ChlgPlayPanel chlgPlayPanel;
    public Transform coinParent;//金币动画所到的父物体
    public GameObject coinPrefab;
    /// <summary>
    /// Difficulty queue for the current stage: index 0 is what TryAddBlock passes to the block
    /// spawner, and each hit within a stage removes one entry.
    /// </summary>
    private List<int> CurrentStageDifficulties;

    public List<GameObject> blockObjects = new List<GameObject>();

    private int currentStage = 1; //当前stage（关卡），每碰撞10次进入下一个stage
    private int totalScore; //总的score，计算当前关卡的得分（包括perfect 倍数）
    private int bestScore; //历史记录得分
    void Awake()
    {
        Instance = this;

        chlgPlayPanel = GameFacade.Instance.chlgPlayPanel;
        EventDispatcher.AddEventListener<GameEvent<ChallengeItem, Part>>("touch_obstacle", OnObstacleTouch);

        //时间进度条的委托
        if (null != chlgPlayPanel.challengeTimeProgress)
        {
            chlgPlayPanel.challengeTimeProgress.OnTimeChanged += OnTimeChanged;
        }

        // Without a saved key bestScore stays 0, so any positive total becomes the new record.
        if (PlayerPrefs.HasKey("HitHeadScore"))
        {
            bestScore = PlayerPrefs.GetInt("HitHeadScore");
        }
        CurrentStageDifficulties = BlockSpawner.GetStageDifficulity(currentStage);

        ballPs = ball.GetChild(0);
        ballSprite = ball.GetComponent<SpriteRenderer>();
        ballTrail = ballPs.GetComponent<TrailRenderer>();

        // Continuing a run resumes from the total that GameOver stored in hitHeadScore.
        if (chlgPlayPanel.isGoonHithead)
        {
            totalScore = chlgPlayPanel.hitHeadScore;
        }
    }


    // Use this for initialization
    void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    //碰撞过
    void OnObstacleTouch(GameEvent<ChallengeItem, Part> evt)
    {
        GameFacade.Instance.PlayNorAudioByName("AudioClip/Collect");

        // A touch clears the timeout flag so OnTimeChanged can flag the fresh countdown again.
        isTimeOut = false;

        Part part = evt.second;
        int score = 1;
        // Head scores 2, Pole scores 3 plus the streak bonus, and any other part scores 1.
        if (part == Part.Head)
        {
            score = 2;
        }
        else if (part == Part.Pole)
        {
            score = 3 + perfectContinuousCount * 3;
        }

        Debug.Log("得分" + score + "击中：" + part.ToString());
        
        // AddScore must run before UpdateScore, which displays totalScore rather than the
        // increment.
        AddScore(score);
        UpdateScore(score);
        // The previous hit's blocks are destroyed and the list emptied before TryAddBlock adds the
        // new ones.
        foreach (var block in blockObjects)
        {
            Destroy(block);
        }

        blockObjects.Clear();


        //更新进度条的时间
        float defaultTime = Mathf.Max(6f + 4.0f / Mathf.Pow(1.5f, 0.1f * chlgPlayPanel.hitHead), 3f);
        // defaultTime above uses the count before this increment: 0 hits gives 6 + 4 / 1 = 10 s
        // with the warning at 3.3 s; 10 hits gives 6 + 4 / 1.5 ≈ 8.67 s, shrinking toward 6 s as
        // hits grow.
        chlgPlayPanel.hitHead++;
        //进度条时间初始化（参数依次为设置总时间，当前时间，报警时间）
        chlgPlayPanel.HitHeadTimeInit(defaultTime, defaultTime, defaultTime * 0.33f);

        //转换方向
        if (null != spawner)
        {
            spawner.TurnDirection();
        }

        AddCoin(score, ball.position);

        int oldStage = currentStage;
        // Uses the incremented count, e.g. going from 9 to 10 hits moves from stage 1 to stage 2.
        currentStage = CalCurrentStage(chlgPlayPanel.hitHead);
        // A new stage reloads the whole list; otherwise the entry used last time is dropped so
        // TryAddBlock reads the next one.
        if (currentStage != oldStage)
        {
            CurrentStageDifficulties = BlockSpawner.GetStageDifficulity(currentStage);
        }
        else
        {
            CurrentStageDifficulties.RemoveAt(0);
        }

        TryAddBlock();

        // Hide retracts and destroys the touched item; its callback spawns the next item once the
        // retraction starts.
        evt.first.Hide(() => 
        {
            if (null != spawner)
            {
                spawner.Spawn();
            }
        });
    }


    private void AddScore(int addScore)
    {
        totalScore += addScore;
    }

    //更新得分的情况
    private void UpdateScore(int addscore, bool isUpdatePerfect = true)
    {
        if (chlgPlayPanel != null)
        {
            // Captured now, so the delayed text update shows the total from this call.
            int score = totalScore;
            if(score > 0)
            {
                //设置新的位置
                var scorePos = chlgPlayPanel.scoreTxt.transform.position;

                chlgPlayPanel.addScoreTxt.transform.position = scorePos;
                chlgPlayPanel.addScoreTxt.transform.localScale = Vector3.zero;


                Sequence sequence = DOTween.Sequence();

                // The text swaps at the peak of the 1.1 pop, then the label shrinks back.
                sequence.Append(chlgPlayPanel.scoreTxt.transform.DOScale(1.1f, 0.1f).OnComplete(() =>
                {
                    chlgPlayPanel.scoreTxt.text = score.ToString();
                    chlgPlayPanel.addScoreTxt.text = "+" + addscore;
                }));

                sequence.Append(chlgPlayPanel.scoreTxt.transform.DOScale(0.7f, 0.1f).OnComplete(() =>
                {
                    // The streak updates only after the second tween ends; scores of 3 or more
                    // (Pole hits) extend it, and any lower positive score clears the text, count
                    // and fire skin.
                    if (addscore > 0 && isUpdatePerfect)
                    {
                        if (addscore >= 3)
                        {
                            perfectContinuousCount++;
                            if(perfectContinuousCount > 1)
                            {
                                chlgPlayPanel.perfectTxt.text = "完美 + " + perfectContinuousCount.ToString();
                            }
                            else
                            {
                                chlgPlayPanel.perfectTxt.text = "完美";
                            }
                             
                            // The third straight Pole hit turns on the fire skin; later hits leave
                            // it on because SetBallSkin ignores repeats.
                            if( perfectContinuousCount == 3)
                            {
                               SetBallSkin(true);
                            }
                        }
                        else
                        {
                            chlgPlayPanel.perfectTxt.text = string.Empty;
                            perfectContinuousCount = 0;
                            SetBallSkin(false);
                        }
                    }
                }));

                // The "+N" label floats 1.2 units up while growing, then after a 0.5 s pause it is
                // cleared and moved back under the score.
                if (addscore > 0)
                {
                    sequence.Join(chlgPlayPanel.addScoreTxt.transform.DOMoveY(scorePos.y + 1.2f, 0.2f));
                    sequence.Join(chlgPlayPanel.addScoreTxt.transform.DOScale(0.7f, 0.2f));

                    sequence.AppendInterval(0.5f);
                    sequence.OnComplete(() =>
                    {
                        chlgPlayPanel.addScoreTxt.text = string.Empty;
                        chlgPlayPanel.addScoreTxt.transform.position = scorePos;
                    });
                }
            }
            else
            {
                // A zero total shows no score text at all.
                chlgPlayPanel.scoreTxt.text = string.Empty;
            }
        }
    }


    //设置视觉效果-球体的皮肤
    private void SetBallSkin(bool ischange)
    {
        if (ischange)
        {
            // isChangeSkin makes both branches act only on a real change; the trail time is set
            // only when switching to the fire skin.
            if (!isChangeSkin)
            {
                isChangeSkin = true;
                ballSprite.sprite = fireSkin;
                ballPs.gameObject.SetActive(true);
                ballTrail.time = 0.3f;
            }
        }
        else
        {
            if (isChangeSkin)
            {
                isChangeSkin = false;
                ballSprite.sprite = normalSkin;
                ballPs.gameObject.SetActive(false);
            }
        }
    }

    //time变化时的回调函数
    void OnTimeChanged(float time)
    {
        //倒计时为0，且超出时间
        if (time <= 0 && !isTimeOut)
        {
            // The first tick at zero flags the timeout; the round ends right away only if the ball
            // is already on the floor.
            isTimeOut = true;
            if(isOnFloor && !isFinish)
            {
                isFinish = true;
                GameOver(false);
            }
        }

        //曾经碰撞过，并且计时器过时
        if(time <= 0 && isOnFloor && !isFinish)
        {
            // The countdown stays clamped at 0 and keeps reporting every frame, so if the ball
            // lands after time ran out, this check ends the game on a later tick; isFinish limits
            // GameOver to one call.
            isFinish = true;
            GameOver(false);
        }
    }


    /// <summary>
    /// 游戏结束：
    /// 1、更新最大分数
    /// </summary>
    /// <param name="result">True win, false lose</param>
    public void GameOver(bool result)
    {
        Debug.Log("游戏结束" + isOnFloor);

        //bestScore与totalScore比较：更新历史最高纪录
        if (totalScore > bestScore)
        {
            PlayerPrefs.SetInt("HitHeadScore", totalScore);
            bestScore = totalScore;
        }

        // Stored so a continued round (isGoonHithead) starts from this total in Awake.
        chlgPlayPanel.hitHeadScore = totalScore;//保存当前关得分
        chlgPlayPanel.EnableGOPanel();

        chlgPlayPanel.GOUpdateHitheadScore(bestScore, totalScore);
    }

    //计算当前stage
    private int CalCurrentStage(int hitHead = -1)
    {
        // A negative argument falls back to the panel's hit count.
        if (hitHead < 0)
        {
            hitHead = chlgPlayPanel.hitHead;
        }
        // 0–9 hits is stage 1, 10–19 is stage 2, and so on.
        return hitHead / 10 + 1;
    }
    //添加金币：人物球撞击头部时，奖励添加金币
    void AddCoin(int num, Vector3 pos)
    {
        PlayCoinsAnim(num, pos, num);
    }
    //金币动画：num-金币款数，pos
    void PlayCoinsAnim(int num, Vector3 pos, int numAnimCoins)
    {
        // The cap limits only the visuals: a 30-coin award flies 20 coins but still credits 30 in
        // OnComplete.
        numAnimCoins = Mathf.Min(20, numAnimCoins);//金币数量最多20个

        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(0.01f);

        //金币生成方法
        for (int i = 0; i < numAnimCoins; i++)
        {
            GameObject coinAnimObj = Instantiate(coinPrefab);
            coinAnimObj.transform.position = pos;
            coinAnimObj.transform.SetParent(coinParent);
            coinAnimObj.SetActive(true);
            coinAnimObj.transform.localScale = Vector3.one * 0.05f;

            //生成预制件，计算起点坐标
            Vector3 pos1 = coinAnimObj.transform.position;
            float x = pos1.x;
            float y = pos1.y;
            float z = pos1.z;
            // Random horizontal jitter of ±0.6 so the coins do not start stacked on one point.
            float newX = x + Random.Range(-0.6f, 0.6f);
            coinAnimObj.transform.position = new Vector3(newX, y, z);

            var endPos = chlgPlayPanel.coinTxt.transform.GetChild(0).position;//结束位置 金币箱子的位置

            Vector3[] path = GetCoinsPath(coinAnimObj.transform.position, endPos).ToArray();


            Sequence seq = DOTween.Sequence();
            // Each coin follows its curve for 0.8 s while growing from 0.05 to 0.8 scale, and is
            // destroyed on arrival.
            seq.Append(coinAnimObj.transform.DOPath(path, 0.8f));
            seq.Join(coinAnimObj.transform.DOScale(Vector3.one * 0.8f, 0.8f));

            seq.OnComplete(() => { Destroy(coinAnimObj); });

            // Coins after the first are staggered by 0.05 s each, so the 20th starts 0.95 s after
            // the first.
            if (i == 0)
            {
                sequence.Join(seq);
            }
            else
            {
                sequence.Join(seq.SetDelay(i * 0.05f));
            }
        }

        sequence.OnKill(() =>
        {

        });

        // Unscaled time: the coins keep flying even when Time.timeScale is 0.
        sequence.SetUpdate(true);//不受时间影响
        // The award is credited only after every coin lands: sound, panel counter, GameFacade
        // total, pass panel, then save.
        sequence.OnComplete(() =>
        {
            GameFacade.Instance.PlayNorAudioByName("AudioClip/Coin");
            chlgPlayPanel.PlayCoinAnim(num);
            int coins = GameFacade.Instance.coinNum + num;
            GameFacade.Instance.UpdateCoins(coins);
            GameFacade.Instance.passPanel.UpdateCoins(coins);
            GameFacade.Instance.SaveCoinData();
        });
    }

    //获取金币飞行路线
    public static List<Vector3> GetCoinsPath(Vector3 starpos, Vector3 endpos)
    {
        // z is dropped, so the whole path lies at z = 0.
        Vector3 pos = new Vector3(starpos.x, starpos.y);

        Vector3 pos2 = new Vector3(endpos.x, endpos.y);
        // Half the start–end distance scales how far the control point sits from the midpoint.
        float dis = Vector3.Distance(pos, pos2) / 2;

        float x = (pos.x + pos2.x) / 2;
        float y = (pos.y + pos2.y) / 2;

        // The control point moves left by between a quarter of dis and all of dis, and up by the
        // same range, which bends the path into an arc.
        float newx = x + Random.Range(-dis, -dis / 4);
        float newy = y + Random.Range(dis, dis / 4);
        Vector2 hiddenpos = new Vector2(newx, newy);

        List<Vector3> path = new List<Vector3>();
        // Nested Lerps form a quadratic Bezier with t = i / num; Lerp clamps t at 1, so with num =
        // 40, samples 40 to 99 all sit on the end point.
        float num = Random.Range(25f, 50f);
        for (int i = 0; i < 100; i++)
        {
            Vector3 p1 = Vector3.Lerp(pos, hiddenpos, i / num);
            Vector3 p2 = Vector3.Lerp(hiddenpos, pos2, i / num);
            Vector3 p = Vector3.Lerp(p1, p2, i / num);

            path.Add(p);
        }

        // Lerp with t = 1 returns its second argument, so each entry takes the next entry's value
        // and the path begins at the second sample.
        for (int i = 1; i < path.Count; i++)
        {
            path[i - 1] = Vector3.Lerp(path[i - 1], path[i], 1);
        }

        return path;
    }

    private void TryAddBlock()
    {
            // Uses the current difficulty entry and the side the spawner is on; a null result adds
            // no blocks.
            var newBlocks = blockSpawner.Spawn(CurrentStageDifficulties[0], spawner.InLeft);
            if (newBlocks != null)
            {
                blockObjects.AddRange(newBlocks);
            }
    }

    void OnDestroy()
    {
        // Unregistered so a destroyed round no longer receives touches from the static dispatcher.
        EventDispatcher.RemoveEventListener<GameEvent<ChallengeItem, Part>>("touch_obstacle", OnObstacleTouch);

        if (null != (chlgPlayPanel))
        {
            chlgPlayPanel.isStarted = false;
        }

        //时间进度条的委托
        if ( null != chlgPlayPanel.challengeTimeProgress)
        {
            chlgPlayPanel.challengeTimeProgress.OnTimeChanged -= OnTimeChanged;
            // Stops the countdown, so no further ticks or time-out callbacks occur.
            chlgPlayPanel.challengeTimeProgress.isUpdateTime = false;
        }

        Instance = null;
    }

}

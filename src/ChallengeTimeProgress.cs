/*
 * Runs the countdown bar for each hit. HitHeadTimeInit sets the times and starts the clock. Each
 * frame Update drains currentTime, scales the bar fill, turns the red pulsing warning on or off
 * and shows the timeout text at zero. It then reports currentTime through OnTimeChanged.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

/// <summary>
/// 碰球游戏 - 每个块的时间设置和处理；时间进度表动画播放
/// </summary>
public class ChallengeTimeProgress : MonoBehaviour
{
    /// <summary>
    /// Called every frame while isUpdateTime is set, including repeated zeros after the time runs
    /// out.
    /// </summary>
    public Action<float> OnTimeChanged;

    [HideInInspector]
    public float totalTime;
    [HideInInspector]
    public float currentTime;
    [HideInInspector]
    public float warningTime;
    public bool isUpdateTime = false;

    private Transform timeTrans;
    public Image timeImg;
    private Transform timeOutTrans;
    private Boolean isWarning = false;//是否进入报警阶段

    private Sequence tweener;

    void Awake()
    {
        // Needs the child objects "Time", "Time/progress" and "Time/Text" under this transform.
        timeTrans = transform.Find("Time").transform;
        timeImg = timeTrans.Find("progress").GetComponent<Image>();
        timeOutTrans = transform.Find("Time/Text").transform;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isUpdateTime)
        {
            UpdateTime();
        }
    }
    //更新进度条的逻辑
    private void UpdateTime()
    {
        currentTime -= Time.deltaTime;
        // Fill is the remaining fraction, e.g. 3.3 s left of 10 s gives 0.33, which is also where
        // the warning starts.
        timeImg.fillAmount = currentTime / totalTime;

        if (currentTime <= warningTime)
        {
            WarningAnim();
        }
        else
        {
            StopWarningAnim();
        }

        if (currentTime <= 0)
        {
            // Clamped so the fill and the reported time never go below zero.
            currentTime = 0;
            //time out
            timeOutTrans.gameObject.SetActive(true);
        }
        else
        {
            timeOutTrans.gameObject.SetActive(false);
        }

        //时间变化时，调用time变化的函数
        if (OnTimeChanged != null)
        {
            OnTimeChanged(currentTime);
        }
    }

    //碰球游戏，每个块时间初始化，totaltime-单个block块累计时间, currenttime-当前时间，warningtime-报警时间
    public void HitHeadTimeInit(float totaltime, float currenttime, float warningtime)
    {
        totalTime = totaltime;  //设置时间；
        currentTime = currenttime;
        warningTime = warningtime;
        // The bar refills immediately; any warning from the last countdown ends on the next tick,
        // because currentTime is back above warningTime.
        timeImg.fillAmount = 1;

        isUpdateTime = true; //更新，开始计时
    }

    //添加动画：开始警报阶段之后的效果
    private void WarningAnim()
    {
        // The pulse is built once and loops forever: it grows to 1.15 in 0.2 s, returns in 0.15 s,
        // then pauses 0.1 s.
        if (tweener == null)
        {
            transform.localScale = Vector3.one;
            timeImg.color = Color.red;

            tweener = DOTween.Sequence();
            tweener.Append(timeTrans.DOScale(Vector3.one * 1.15f, 0.2f));
            tweener.Append(timeTrans.DOScale(Vector3.one, 0.15f).SetEase(Ease.InOutSine));
            tweener.AppendInterval(0.1f);
            tweener.SetLoops(-1);
        }

        // After StopWarningAnim paused it, the pulse restarts from the beginning with scale and
        // red colour reset.
        if (!tweener.IsPlaying())
        {
            timeTrans.localScale = Vector3.one;
            timeImg.color = Color.red;
            tweener.Restart(true, -1);
        }
    }
    //动画结束
    public void StopWarningAnim()
    {
        // Acts only while the pulse is playing, so calling it every frame is harmless; it restores
        // the yellow bar colour.
        if (tweener != null && tweener.IsPlaying())
        {
            tweener.Pause();
            timeTrans.localScale = Vector3.one;
            timeImg.color = new Color32(255, 221, 52, 255);
        }
        timeOutTrans.gameObject.SetActive(false);
    }
}

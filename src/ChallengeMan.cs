/*
 * Animates the character that gets hit in the ball challenge. While it is enabled and has more
 * than one normal frame, a coroutine cycles its sprites. Pass switches it to the end pose, plays
 * the hurt burst and star effect, forwards PlayAnim to the animObjs entries and can hide the
 * limbs. StartAnim and EndAnim match the message names ChallengeItem sends to its animObjs, and
 * EndAnim hides the effects again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 碰球模式-游戏人物
/// </summary>
public class ChallengeMan : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer spriteRender;
    [SerializeField]
    private Sprite endAnimSprite;
    [SerializeField]
    private List<Sprite> norlAnimSprites = new List<Sprite>();
    [SerializeField]
    private float animSpeed = 0.03f;

    public Transform[] animObjs;
    
    public GameObject starAnim;
    public GameObject hurtBoom;
    
    [HideInInspector]
    public int hasStarNum = 0;

    private bool isPassLevel = false;
    private Coroutine coroutine;


    [Header("人物位置是否有变化")]
    public bool manIsMove = false;
    public Transform manEndPos;

    [Header("隐藏胳膊和腿")]
    public bool isLegHand = false;

    public bool isEnableHurtStarAnim = true;

    /// <summary>
    /// Offset that hurtBoom drifts by during the hurt animation.
    /// </summary>
    public Vector3 hurtEndPos = new Vector3(0.4f, 0.3f, -10f);

    // Use this for initialization
    void Start ()
    {
    }

    void OnEnable()
    {
        if (norlAnimSprites.Count > 1)
        {
            // A character with one or no normal frame skips the coroutine; PlayAnim then sets the
            // end sprite directly.
            coroutine = StartCoroutine(PlayManAnim());
        }
    }
    
    /// <summary>
    /// 过关时，播放动画，播放序列帧动画
    /// </summary>
    void PlayAnim()
    {
        if (norlAnimSprites.Count > 1)
        {
            // The coroutine sees this flag on its next frame step and calls ManEndAnim, so the end
            // pose appears up to animSpeed later.
            isPassLevel = true; //协程实现人物动作的自动切换
        }
        else
        {
            //运动位移
            if (manIsMove)
            {
                // The character jumps straight to manEndPos; there is no tween.
                transform.position = manEndPos.position;
            }
            spriteRender.sprite = endAnimSprite;//开心的表情
        }
    }
    //时间控制：
    void ManEndAnim()
    {
        //运动位移
        if (manIsMove)
        {
            transform.position = manEndPos.position;
        }
        spriteRender.sprite = endAnimSprite;
    }
    //人物动作-序列帧动画
    IEnumerator PlayManAnim()
    {
        int index = 0;
        var animAmount = norlAnimSprites.Count;
        this.gameObject.SetActive(true);
        while (true)
        {
            if (isPassLevel)
            {
                break;
            }

            // Wraps the index, e.g. with 4 sprites it goes from 3 back to 0.
            if (index > animAmount - 1)
            {
                index = 0;
            }

            spriteRender.sprite = norlAnimSprites[index];

            index++;
            // Real-time wait, so the loop keeps cycling when Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(animSpeed);
        }

        ManEndAnim();
    }
    //受伤情况：碰撞后星星位移动画
    void PlayHurtBoomAnim()
    {
        hurtBoom.SetActive(true);
        // Three 2 s tweens run together: drift by hurtEndPos, grow to scale 1 and fade out with
        // OutCubic.
        hurtBoom.transform.DOMove(hurtBoom.transform.position + hurtEndPos, 2f);
        hurtBoom.transform.DOScale(Vector3.one, 2);
        hurtBoom.GetComponent<SpriteRenderer>().DOFade(0, 2).SetEase(Ease.OutCubic);//淡出效果
    }
    //宇整动画
    void PlayStarAnim()
    {
        starAnim.SetActive(true);//撞击后效果
    }
    /// <summary>
    /// 过关情况
    /// </summary>
    public void Pass()
    {
        PlayAnim();

        if ( isEnableHurtStarAnim)
        {
            PlayHurtBoomAnim();
            PlayStarAnim();
        }
        //执行动画
        if (animObjs.Length > 0)
        {
            for (int i = 0; i < animObjs.Length; i++)
            {
                animObjs[i].SendMessage("PlayAnim");
            }
        }

        if(isLegHand)
        {
            // Hides the first two children, which must be the limb objects for this option to
            // work.
            this.transform.GetChild(0).gameObject.SetActive(false);
            this.transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    public void StartAnim()
    {

    }

    //部件的结束动画
    public void EndAnim()
    {
        Debug.Log(hurtBoom.activeInHierarchy + "隐藏物体");
        // Deactivating both effects lets Pass show them again later.
        hurtBoom.gameObject.SetActive(false);
        starAnim.gameObject.SetActive(false);
    }
}

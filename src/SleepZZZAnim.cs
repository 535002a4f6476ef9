/*
 * Starts endlessly looping DOTween move, scale and fade tweens according to the inspector flags;
 * PlayAnim destroys the object.
 */
using DG.Tweening;
using UnityEngine;

//睡觉特效动画
public class SleepZZZAnim : MonoBehaviour
{
    public bool isScaleAnim;            //是否播放缩放特效
    public bool isMoveAnim;             //是否播放移动特效
    public bool isFadeAnim;             ///是否播放渐隐特效
    public Vector3 endPos;              //移动结束的目标点
    public Vector3 endScale;            //缩放结束的目标缩放
    public float moveTime;              //移动动画的持续时间
    public float scaleTime;            //缩放动画的持续时间

    Tweener moveTweener;
    Tweener scaleTweener;

    SpriteRenderer spriteRenderer;
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Taken together, these checks start the move tween whenever isMoveAnim is set and the
        // scale tween whenever isScaleAnim is set, independently of each other.
        if (isScaleAnim && isMoveAnim)
        {
            MoveAnim();
            ScaleAnim();
        }
        if (isScaleAnim && !isMoveAnim)
        {
            ScaleAnim();
        }
        if (isMoveAnim && !isScaleAnim)
        {
            MoveAnim();
        }
        if (isFadeAnim)
        {
            FadeAnim();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void MoveAnim()
    {
        //循环
        moveTweener = transform.DOMove(endPos, moveTime).SetLoops(-1);       
    }
    void ScaleAnim()
    {
        //循环
        scaleTweener = transform.DOScale(endScale, scaleTime).SetLoops(-1);
    }
    void FadeAnim()
    {
        // The fade uses scaleTime as its duration; each loop takes alpha to 0 and then restarts.
        spriteRenderer.DOFade(0, scaleTime).SetLoops(-1);
    }
    /// <summary>
    /// 外部调用
    /// </summary>
    public void PlayAnim()
    {
        Destroy(gameObject);
    }
}

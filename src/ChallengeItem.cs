/*
 * Moves an obstacle in from FromPosition to ToPosition and back out again, driving its child
 * animations by message name. InitPosition must come first: it sets both points and places the
 * obstacle at the start. Show slides the obstacle in and sends StartAnim to each animObjs entry.
 * Hide sends EndAnim, slides it back and destroys it.
 */
using UnityEngine;
using DG.Tweening;

public class ChallengeItem : MonoBehaviour
{
    public Transform[] animObjs;
    [SerializeField]
    public DirectionType Direction;

    [HideInInspector]
    public Vector3 FromPosition;

    [HideInInspector]
    public Vector3 ToPosition;

    public bool AleadyHit;

    
    public void InitPosition(DirectionType direction, Vector3 fromPosition, Vector3 toPosition)
    {
        FromPosition = fromPosition;
        ToPosition = toPosition;

        // Placed at the start point so that Show tweens from there.
        transform.position = FromPosition;

        //只有当墙体的方向管理和接近球的方向相同时，障碍继续执行动画，也就是球撞击的情况
        if (Direction == DirectionType.Left && direction == DirectionType.Left)
        {
            // The x scale is negated when the item's own Direction matches the given side; calling
            // this again flips it back.
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
        else if (Direction == DirectionType.Right && direction == DirectionType.Right)
        {
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
    }

    /// <summary>
    /// 出现
    /// </summary>
    public Sequence Show()
    {
        Sequence sequence = DOTween.Sequence();
        // OnComplete is set on the whole sequence, so StartAnim fires after the 0.4 s move in.
        sequence.Append(transform.DOMove(ToPosition, 0.4f)).OnComplete(() =>
            {
                //执行动画
                if (animObjs.Length > 0)
                {
                    for (int i = 0; i < animObjs.Length; i++)
                    {
                        animObjs[i].SendMessage("StartAnim");
                    }
                }
            }
        );

        return sequence;
    }

    /// <summary>
    /// 消失
    /// </summary>
    public void Hide(TweenCallback callback = null)
    {
        //0.5s之后执行动画结束的函数
        Sequence sequence1 = DOTween.Sequence();
        // EndAnim fires after a 0.5 s hold, just as the retraction begins.
        sequence1.AppendInterval(0.5f).OnComplete(() =>
        {
            if (animObjs.Length > 0)
            {
                for (int i = 0; i < animObjs.Length; i++)
                {
                    if (animObjs[i] != null)
                    {
                        animObjs[i].SendMessage("EndAnim");
                    }
                }                
            }
        });//停留0.5s后退回去



        //退回去的动画
        Sequence sequenceHide = DOTween.Sequence();
        sequenceHide.AppendInterval(0.5f);
        sequenceHide.Append(transform.DOMove(FromPosition, 0.4f));

        if (callback != null)
        {
            // Join places this beside the last appended move, which starts at 0.5 s, so the
            // callback runs about 0.51 s in, at the start of the retraction.
            Sequence callbackSeq = DOTween.Sequence();
            callbackSeq.AppendInterval(0.01f);
            callbackSeq.AppendCallback(callback);
            sequenceHide.Join(callbackSeq);
        }

        sequenceHide.OnComplete(() =>
        {
            // The object is destroyed once it is back at FromPosition, about 0.9 s after Hide.
            Destroy(this.gameObject);
        });
    }


    //障碍物方向
    public enum DirectionType
    {
        None = 0,
        Left = 1,
        Right = 2
    }
}

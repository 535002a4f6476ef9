/*
 * ChallengeSleepAnim is a sleep indicator that, once StartAnim is called, loops its chosen tweens
 * back and forth forever. StartAnim has to be called before the fade, because only it caches the
 * SpriteRenderer. EndAnim hides the object so it can be shown again, while PlayAnim destroys it
 * for good.
 */
using DG.Tweening;
using UnityEngine;

public class ChallengeSleepAnim : MonoBehaviour
{
    /// <summary>
    /// The flag combination picks the tweens. Both flags give move, scale and fade. Only one flag
    /// gives that tween alone. Neither flag plays nothing.
    /// </summary>
    public bool isScaleAnim;

    public bool isMoveAnim;

    public bool isFadeAnim;

    public Transform endPos;

    public Vector3 endScale;

    public float moveTime;

    public float scaleTime;

    private Tweener moveTweener;

    private Tweener scaleTweener;

    private SpriteRenderer spriteRenderer;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Each call starts new infinite tweens without killing earlier ones.
    /// </summary>
    public void StartAnim()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (isScaleAnim && isMoveAnim)
        {
            MoveAnim();
            ScaleAnim();
            FadeAnim();
        }
        if (isScaleAnim && !isMoveAnim)
        {
            ScaleAnim();
        }
        if (isMoveAnim && !isScaleAnim)
        {
            MoveAnim();
        }
    }
    public void EndAnim()
    {
        Debug.Log("隐藏睡眠");
        gameObject.SetActive(false);
    }

    void MoveAnim()
    {
        moveTweener = transform.DOMove(endPos.position, moveTime).SetLoops(-1, LoopType.Yoyo);
    }
    void ScaleAnim()
    {
        scaleTweener = transform.DOScale(endScale, scaleTime).SetLoops(-1, LoopType.Yoyo);
    }
    void FadeAnim()
    {
        // The fade reuses scaleTime, so alpha and scale reach their ends together.
        spriteRenderer.DOFade(0, scaleTime).SetLoops(-1,LoopType.Yoyo);
    }
    public void PlayAnim()
    {
        Destroy(gameObject);
    }
}

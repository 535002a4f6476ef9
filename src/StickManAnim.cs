/*
 * A coroutine cycles norlAnimSprites. The stored Coroutine handle lets Update stop that loop on
 * the A key and show endAnimSprite in its place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 小人走步播放序列帧动画并在按下A后播放结束动画
public class StickManAnim : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer spriteRender;
    [SerializeField]
    private Sprite endAnimSprite;
    [SerializeField]
    private List<Sprite> norlAnimSprites = new List<Sprite>();
    [SerializeField]
    private float animSpeed = 0.03f;   //动画播放速度
    private Coroutine coroutine;

    void Start()
    {
        coroutine = StartCoroutine(PlayAnim());
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            Debug.Log("按下A");
            // Stopping the loop first keeps it from overwriting the end sprite on its next frame.
            StopCoroutine(coroutine);
            PlayEndAnim();
        }
    }

    void PlayEndAnim()
    {
        spriteRender.sprite = endAnimSprite;
    }

    IEnumerator PlayAnim()
    {
        int index = 0;
        int animAmount = norlAnimSprites.Count;
        gameObject.SetActive(true);
        while (true)
        {
            if (index > animAmount - 1)
            {
                index = 0;
            }
            spriteRender.sprite = norlAnimSprites[index];
            // Frames 0 and 5 wait twice, so they hold for 2 × animSpeed: 0.06 s at the default,
            // against 0.03 s for the other frames.
            if (index == 0 || index == 5)
            {
                yield return new WaitForSecondsRealtime(animSpeed);
            }
            index++;
            yield return new WaitForSecondsRealtime(animSpeed);
        }
    }
}

/*
 * Loops norlAnimSprites as frame animation and destroys the object once playTimeLength has been
 * used up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StarAnim : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer spriteRender;
    private float timer;          //动画播放时间  计时器
    [SerializeField]
    private List<Sprite> norlAnimSprites = new List<Sprite>();
    [SerializeField]
    private float animSpeed = 0.03f;   //动画播放速度
    [SerializeField]
    private float playTimeLength = 4f;   //动画播放总时间

    void Awake()
    {
    }
    void Start()
    {
        //播放动画
        StartCoroutine(PlayAnim());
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
            // spriteRender must be assigned in the inspector, since nothing here fetches it.
            spriteRender.sprite = norlAnimSprites[index];
            index++;
            yield return new WaitForSecondsRealtime(animSpeed);
            // timer adds the nominal wait rather than the measured time. With 0.03 and 4, the loop
            // ends after about 134 frames.
            timer += animSpeed;
            if (timer >= playTimeLength)
            {
                break;
            }
        }
        Destroy(gameObject);
    }

}

/*
 * Loops norlAnimSprites on a real-time timer while the object is enabled; PlayAnim swaps in
 * npcEndSprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPCAnim : MonoBehaviour
{
    public Sprite[] norlAnimSprites;
    public Sprite npcEndSprite;
    public float animSpeed;
    private SpriteRenderer spriteRender;

    void Awake()
    {
        spriteRender = GetComponent<SpriteRenderer>();
    }
    void OnEnable()
    {
        // With fewer than two sprites, no loop starts. OnEnable fires on every enable, so
        // re-enabling the object restarts the cycle from frame 0.
        if (norlAnimSprites.Length > 1)
        {
            StartCoroutine(PlayManAnim());
        }
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
    IEnumerator PlayManAnim()
    {
        int index = 0;
        int animAmount = norlAnimSprites.Length;
        gameObject.SetActive(true);
        while (true)
        {
            if (index > animAmount - 1)
            {
                index = 0;
            }
            spriteRender.sprite = norlAnimSprites[index];
            index++;
            // The wait is realtime, so Time.timeScale does not slow the frames; animSpeed is
            // seconds per frame.
            yield return new WaitForSecondsRealtime(animSpeed);
        }
    }
    void PlayAnim()
    {
        if (transform.GetComponent<SpriteRenderer>())
        {
            transform.GetComponent<SpriteRenderer>().sprite = npcEndSprite;
        }
    }

}

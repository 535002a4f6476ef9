/*
 * MirrorAnim swaps its sprite for a preset end sprite when PlayAnim is called.
 */
using UnityEngine;

public class MirrorAnim : MonoBehaviour
{
    public Sprite endSprite;
    private SpriteRenderer spriteRenderer;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Uses the renderer cached in Start, so PlayAnim must come after Start has run.
    /// </summary>
    public void PlayAnim()
    {
        spriteRenderer.sprite = endSprite;
    }
}

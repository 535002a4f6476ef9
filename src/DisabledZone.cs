/*
 * A blocked-zone piece: on Start it moves 0.1 back in z, renders half transparent, and gets a
 * 0.64-square trigger collider that does not block bodies.
 */
using UnityEngine;
public class DisabledZone : Item
{
    SpriteRenderer spriteRenderer;
    BoxCollider2D boxCollider;
    // Start is called before the first frame update
    void Start()
    {
        transform.localPosition += Vector3.forward * 0.1f;
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.color = new Color(1, 1, 1, 0.5f);        
        boxCollider = GetComponent<BoxCollider2D>();
        boxCollider.size = new Vector2(0.64f, 0.64f);
        boxCollider.isTrigger = true;
    }
}

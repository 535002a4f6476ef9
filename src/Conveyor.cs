/*
 * A conveyor piece that pushes touching physics bodies sideways. Awake disables the edge collider
 * on the side that does not match dir. While a body with a Rigidbody2D stays in contact, its
 * velocity is overwritten on every contact callback with speed units per second in that direction,
 * so any vertical velocity is discarded while it touches.
 */
using UnityEngine;


/// <summary>
/// 整体传送带，控制左右两边传送带
/// </summary>
public class Conveyor : MonoBehaviour
{
    public GameObject left;
    public GameObject right;
    public enum Direction { Left, Right };
    public Direction dir;
        
    public float speed = 2f; // 小球移动速度
    // Start is called before the first frame update
    void Awake()
    {
        if (dir == Direction.Left)
        {

            right.GetComponent<EdgeCollider2D>().enabled = false;
        }
        else if (dir == Direction.Right)
        {
            left.GetComponent<EdgeCollider2D>().enabled = false;
        }

    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (!collision.gameObject.GetComponent<Rigidbody2D>())
        {
            return;
        }
        if (dir == Direction.Right)
        {

            collision.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.right * speed;
        }
        else if (dir == Direction.Left)
        {
            collision.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.left * speed;

        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}

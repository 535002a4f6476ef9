/*
 * One moving stripe of a conveyor belt, placed directly under a Conveyor. Each frame it slides in
 * the parent's direction at 0.5 units per second. When it enters a trigger on the Edge layer, it
 * spawns an active copy of linePrefab at the opposite edge and destroys itself, so the belt loops
 * without end.
 */
using UnityEngine;


/// <summary>
/// 传送带左右两边
/// </summary>
public class ConveyorItem : MonoBehaviour
{
    public GameObject linePrefab;
    public GameObject leftEdge;
    public GameObject rightEdge;
    float speed = 0.5f;

    // Update is called once per frame
    void Update()
    {
        // The parent Conveyor is looked up every frame, so the item needs a parent that carries
        // that component.
        if (transform.parent.GetComponent<Conveyor>().dir == Conveyor.Direction.Left)
        {
            transform.Translate(Vector2.left * Time.deltaTime * speed, Space.Self);
        }
        else if (transform.parent.GetComponent<Conveyor>().dir == Conveyor.Direction.Right)
        {
            transform.Translate(Vector2.right * Time.deltaTime * speed, Space.Self);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Edge"))
        {
            if (transform.parent.GetComponent<Conveyor>().dir == Conveyor.Direction.Left)
            {
                var go = Instantiate(linePrefab, transform.parent);
                go.transform.position = rightEdge.transform.position;
                go.SetActive(true);

            }
            else if (transform.parent.GetComponent<Conveyor>().dir == Conveyor.Direction.Right)
            {
                var go = Instantiate(linePrefab, transform.parent);
                go.transform.position = leftEdge.transform.position;
                go.SetActive(true);
            }

            Destroy(gameObject);
        }
    }
}

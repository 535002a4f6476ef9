/*
 * ColliderLine draws the outline of its object's 2D collider once, at Start, with a LineRenderer
 * it adds and styles from the inspector color and width. Box colliders get a closed rectangle in
 * world coordinates around the transform. Polygon colliders get the points of their first path,
 * closed, in the object's own space. Other collider types get no positions, and later movement of
 * the object does not redraw the box line.
 */
using UnityEngine;

public class ColliderLine : MonoBehaviour
{

    public Color lineColor;
    public float lineWidth;
    private Collider2D collider2d;
    private LineRenderer colliderLine;

    // Start is called before the first frame update
    void Start()
    {
        collider2d = GetComponent<Collider2D>();
        colliderLine = gameObject.AddComponent<LineRenderer>();
        // The shader and texture are looked up by name and Resources path at runtime.
        colliderLine.material = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
        colliderLine.material.mainTexture = Resources.Load("Textures/LineTexture") as Texture;
        colliderLine.startColor = colliderLine.endColor = lineColor;
        colliderLine.startWidth = colliderLine.endWidth = lineWidth;
        CreateColliderLine(collider2d);
    }

    // Update is called once per frame
    void Update()
    {


    }

    public void OnRenderObject()
    {
    }

    private void CreateColliderLine(Collider2D collider2d)
    {
        Vector2 _size;
        if (collider2d.GetType() == typeof(BoxCollider2D))
        {
            BoxCollider2D bound = (BoxCollider2D)collider2d;
            // Half extents are scaled by localScale, but offset is added unscaled. Example: size
            // (2,1) with scale (1.5,1) gives half extents (1.5,0.5).
            _size = new Vector2(bound.size.x / 2 * transform.localScale.x,
                                                    bound.size.y / 2 * transform.localScale.y);
            // Five points, with the fifth repeating the first corner so the rectangle closes.
            colliderLine.positionCount = 5;
            colliderLine.SetPosition(0, new Vector2(transform.position.x, transform.position.y) + new Vector2(-_size.x, -_size.y) + bound.offset);
            colliderLine.SetPosition(1, new Vector2(transform.position.x, transform.position.y) + new Vector2(-_size.x, _size.y) + bound.offset);
            colliderLine.SetPosition(2, new Vector2(transform.position.x, transform.position.y) + new Vector2(_size.x, _size.y) + bound.offset);
            colliderLine.SetPosition(3, new Vector2(transform.position.x, transform.position.y) + new Vector2(_size.x, -_size.y) + bound.offset);
            colliderLine.SetPosition(4, new Vector2(transform.position.x, transform.position.y) + new Vector2(-_size.x, -_size.y) + bound.offset);
            Debug.Log("是box" + collider2d.GetType().ToString());

        }
        else if (collider2d.GetType() == typeof(PolygonCollider2D))
        {
            PolygonCollider2D polygon = (PolygonCollider2D)collider2d;
            if (polygon != null)
            {
                // Only path 0 is drawn, and its points are used as given, plus the collider
                // offset, in the object's space as the collider's path is.
                colliderLine.useWorldSpace = false;
                colliderLine.positionCount = polygon.GetPath(0).Length + 1;
                for (int i = 0; i < colliderLine.positionCount; i++)
                {
                    // The final position repeats vertex 0 so the line returns to its start.
                    if (i == colliderLine.positionCount - 1)
                    {
                        colliderLine.SetPosition(i, new Vector2(polygon.GetPath(0)[0].x, polygon.GetPath(0)[0].y) + polygon.offset);
                        break;
                    }
                    else
                    {
                        colliderLine.SetPosition(i, new Vector2(polygon.GetPath(0)[i].x, polygon.GetPath(0)[i].y) + polygon.offset);
                    }
                }
            }

        }
    }



}

/*
 * Vector2f is a mutable reference-type wrapper around a Unity Vector2, with in-place moves and
 * static distance and angle helpers. Because it is a class, the pair and triple lists and any
 * other holders see each other's Set, Inc, Dec and Push changes.
 */
using UnityEngine;

public class Vector2f
{
    private Vector2 vector;


    public Vector2f(float x, float y)
    {
        vector = new Vector2(x, y);
    }


    public Vector2f(Vector2f point)
    {
        vector = new Vector2(point.GetX(), point.GetY());
    }


    public Vector2f(Vector2 point)
    {
        vector = new Vector2(point.x, point.y);
    }


    /// <summary>
    /// Vector2 is a struct, so callers get a copy, and changing it does not move this point.
    /// </summary>
    public Vector2 Get()
    {
        return vector;
    }


    public float GetX()
    {
        return vector.x;
    }


    public float GetY()
    {
        return vector.y;
    }


    public void Set(float x, float y)
    {
        vector.Set(x, y);
    }


    public void Set(Vector2f point)
    {
        vector.Set(point.GetX(), point.GetY());
    }


    /// <summary>
    /// rot is in radians: rot 0 with distance 2 adds (2,0), and rot π/2 adds about (0,2).
    /// </summary>
    public void Push(float rot, float distance)
    {
        Inc(Mathf.Cos(rot) * distance, Mathf.Sin(rot) * distance);
    }


    public void Inc(float x, float y)
    {
        Inc(new Vector2f(x, y));
    }


    public void Dec(float x, float y)
    {
        Dec(new Vector2f(x, y));
    }


    public void Inc(Vector2f point)
    {
        vector += point.vector;
    }


    public void Dec(Vector2f point)
    {
        vector -= point.vector;
    }


    static public float Distance(Vector2f a, Vector2f b)
    {
        return Vector2.Distance(a.Get(), b.Get());
    }


    /// <summary>
    /// Angle in radians of the direction from b to a. For a=(0,1) and b=(0,0) it gives π/2.
    /// </summary>
    static public float Atan2(Vector2f a, Vector2f b)
    {
        return Mathf.Atan2(a.GetY() - b.GetY(), a.GetX() - b.GetX());
    }
}

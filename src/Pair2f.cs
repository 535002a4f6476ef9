/*
 * Pair2f holds two shared Vector2f references, and GetList turns an ordered outline of points into
 * consecutive segments. With connect true, the segments form a closed loop that wraps from the
 * last point back to the first. Zero gives a pair of two separate origin points.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Pair2f
{
    public Vector2f A;
    public Vector2f B;

    public Pair2f(Vector2f pointA, Vector2f pointB)
    {
        A = pointA;
        B = pointB;
    }


    /// <summary>
    /// Example: for [P, Q, R], connect gives (R,P),(P,Q),(Q,R), and no connect gives (P,Q),(Q,R).
    /// An empty list gives an empty result, and pairs reuse the input instances rather than copies.
    /// </summary>
    static public List<Pair2f> GetList(List<Vector2f> list, bool connect = true)
    {
        List<Pair2f> pairList = new List<Pair2f>();
        if (list.Count > 0)
        {
            Vector2f last = null;
            if (connect)
            {
                last = list.Last();
            }
            foreach (Vector2f point in list)
            {
                if (last != null)
                {
                    pairList.Add(new Pair2f(last, point));
                }
                last = point;
            }
        }

        return pairList;
    }


    static public Pair2f Zero()
    {
        return new Pair2f(new Vector2f(0.0f, 0.0f), new Vector2f(0.0f, 0.0f));
    }


}

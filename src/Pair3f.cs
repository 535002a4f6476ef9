/*
 * Pair3f holds three Vector2f references, and GetList builds one triple per outline point: its
 * previous neighbour, the point itself and its next neighbour. The indices wrap around the list
 * ends, so the outline is always treated as closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Pair3f
{
    public Vector2f A;
    public Vector2f B;
    public Vector2f C;

    public Pair3f(Vector2f pointA, Vector2f pointB, Vector2f pointC)
    {
        A = pointA;
        B = pointB;
        C = pointC;
    }


    static public List<Pair3f> GetList(List<Vector2f> list, bool connect = true)
    {
        List<Pair3f> pairList = new List<Pair3f>();
        if (list.Count > 0)
        {
            for (int index = 0; index < list.Count; index++)
            {
                Vector2f point = list[index];
                // Indices wrap, so for [P, Q, R] the triples are (R,P,Q), (P,Q,R) and (Q,R,P). A
                // single point gives (P,P,P).
                int lastIndex = index - 1;
                if (lastIndex < 0)
                {
                    lastIndex += list.Count;
                }
                int nextIndex = index + 1;
                if (nextIndex >= list.Count)
                {
                    nextIndex -= list.Count;
                }
                pairList.Add(new Pair3f(list[lastIndex], point, list[nextIndex]));
            }
        }

        return pairList;
    }


}

/*
 * Small helpers of the hithead challenge: a random yes/no, another random index of an array, and
 * filling a stage's block difficulties (one per hit of the stage).
 */
using System.Collections.Generic;
using UnityEngine;

public static class MyExtension
{
    /// <summary>
    /// True with the given chance (0..1).
    /// </summary>
    public static bool GetBool(float chance)
    {
        return Random.value < chance;
    }

    /// <summary>
    /// A random index of array other than currentIndex (0 when the array has a single item).
    /// </summary>
    public static int GenerateRandom<T>(T[] array, int currentIndex)
    {
        if (array.Length < 2)
        {
            return 0;
        }
        int index = Random.Range(0, array.Length - 1);
        return index >= currentIndex ? index + 1 : index;
    }

    /// <summary>
    /// The first values go in order at the front of list; every later slot takes a random entry of
    /// weighted (a value repeated weighs more).
    /// </summary>
    public static void PutValues(this List<int> list, int[] first, int[] weighted)
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i] = i < first.Length ? first[i] : weighted[Random.Range(0, weighted.Length)];
        }
    }
}

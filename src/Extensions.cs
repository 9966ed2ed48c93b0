/*
 * Small helpers: a string emptiness check, a count that treats a null collection as zero, and an
 * in-place random shuffle.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    public static bool IsNullOrEmpty(this string value)
    {
        return string.IsNullOrEmpty(value);
    }

    public static int SafeCount<T>(this ICollection<T> collection)
    {
        return collection == null ? 0 : collection.Count;
    }

    public static void Shuffle<T>(this IList<T> list)
    {
        // This is a Fisher–Yates shuffle: each index from the last down to 1 swaps with a random
        // index in [0, i]. UnityEngine.Random.Range excludes its int upper bound, hence i + 1.
        // Lists of zero or one item are left unchanged.
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T item = list[i];
            list[i] = list[j];
            list[j] = item;
        }
    }
}

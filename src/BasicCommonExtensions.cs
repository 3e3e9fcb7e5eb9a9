/*
 * Extension helpers for numeric ranges, string splitting, dumping collections and null-skipping
 * array iteration.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public static class NumberExtensions
{
    /// <summary>
    /// Both bounds are inclusive, so 5 is in [5, 10]. A NaN value fails both comparisons and so
    /// returns true.
    /// </summary>
    public static bool IsInBetween(this float value, float min, float max)
    {
        if (value < min)
        {
            return false;
        }
        if (value > max)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Moves val toward to by shift, snapping to the target instead of reaching or passing it. With
    /// val 10, to 3 and shift 4 the result is 6. With val 5 the result is 3.
    /// </summary>
    public static float ShiftTo(this float val, float to, float shift)
    {
        float shifted = to;
        if (val > to)
        {
            if (val - shift > to)
            {
                shifted = val - shift;
            }
        }
        else
        {
            if (val + shift < to)
            {
                shifted = val + shift;
            }
        }

        return shifted;
    }
}

public static class StringExtensions
{
    public static int[] SplitToIntArray(this string s, char splitChar)
    {
        string[] sp = s.Split(splitChar);
        int[] al = new int[sp.Length];

        for (int i = 0; i < sp.Length; i++)
        {
            // TryParse leaves 0 on failure, so "1,x,3" gives [1,0,3], and an empty string gives
            // [0].
            int.TryParse(sp[i], out al[i]);
        }
        return al;
    }

    public static bool IsNotEmpty(this string s)
    {
        return !string.IsNullOrEmpty(s);
    }
}

public static class CollectionExtensions
{
    public static string GetDump(this System.Collections.IEnumerable enumerable, char saperator = '\n')
    {
        StringBuilder sb = new StringBuilder();
        System.Collections.IEnumerator enu = enumerable.GetEnumerator();
        while (enu.MoveNext())
        {
            // The separator goes only between items, so there is no leading or trailing separator.
            if (sb.Length > 0) sb.Append(saperator);
            // A null element throws here because ToString is called on it.
            sb.Append(enu.Current.ToString());
        }
        return sb.ToString();
    }

    public static void ForEach<T>(this T[] a, Action<T> action)
    {
        if (a == null || a.Length == 0) return;
        foreach (T t in a)
        {
            // Null elements are skipped. For value types the check is always true.
            if (t != null) action(t);
        }
    }
}

using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Extensions
{
    #region Collections

    /// <summary>
    /// Original array limited to index subsetStart and subsetEnd inclusive
    /// </summary>
    public static int[] SubArray(this int[] origArray, int subsetStart, int subsetEnd=999999)
    {
        return ArrayExt<int>.SubArray(origArray, subsetStart, subsetEnd);
    }

    /// <summary>
    /// Original array limited to index subsetStart and subsetEnd inclusive
    /// </summary>
    public static char[] SubArray(this char[] origArray, int subsetStart, int subsetEnd = 999999)
    {
        return ArrayExt<char>.SubArray(origArray, subsetStart, subsetEnd);
    }

    /// <summary>
    /// Original array limited to index subsetStart and subsetEnd inclusive
    /// </summary>
    public static string[] SubArray(this string[] origArray, int subsetStart, int subsetEnd = 999999)
    {
        return ArrayExt<string>.SubArray(origArray, subsetStart, subsetEnd);
    }

    /// <summary>
    /// Returns whether the specified value exists in the array
    /// </summary>
    /// <param name="origArray"></param>
    /// <param name="val"></param>
    /// <returns></returns>
    public static bool Contains(this int[] origArray, int val)
    {
        for (int i = 0; i < origArray.Length; i++)
        {
            if (origArray[i] == val)
            {
                return true;
            }
        }

        return false;
    }

    #endregion

    #region Dictionaries

    /// <summary>
    /// Does not throw an exception if entry exists. In that case it replaces that entry's value;
    /// </summary>
    /// <param name="dict"></param>
    /// <param name="key"></param>
    /// <param name="val"></param>
    public static void SetOrAdd(this Dictionary<string, double> dict, string key, double val)
    {
        // Replaces the value for an existing key, otherwise adds a new one.
        if (dict.ContainsKey(key) == true)
        {
            dict[key] = val;
        }
        else
            dict.Add(key, val);
    }

    /// <summary>
    /// Does not throw an exception if entry exists. In that case it replaces that entry's value;
    /// </summary>
    /// <param name="dict"></param>
    /// <param name="key"></param>
    /// <param name="val"></param>
    public static void SetOrAdd(this Dictionary<string, string> dict, string key, string val)
    {
        if (dict.ContainsKey(key) == true)
        {
            dict[key] = val;
        }
        else
            dict.Add(key, val);
    }

    #endregion

    #region IEnumerable

    /// <summary>
    /// Returns the elements of a collection, each preceded by a new line
    /// </summary>
    public static string GetDump(this System.Collections.IEnumerable collection)
    {
        // Each element is preceded by a newline, so a non-empty result starts with "\n" and an
        // empty collection gives "".
        string res = string.Empty;
        // A new enumerator already stands before the first element, so none needs a Reset, which
        // throws on those from iterator blocks and LINQ.
        var iter = collection.GetEnumerator();
        while (iter.MoveNext())
        {
            // Building by concatenation copies the string on each element, so large collections
            // get slow.
            res = res + "\n" + iter.Current.ToString();
        }
        return res;
    }

    /// <summary>
    /// Returns the elements of a collection separated by the provided seperator
    /// </summary>
    public static string GetDumpFormatted(this System.Collections.IEnumerable collection, string saperator = "\n", string prefix = "", string suffix = "")
    {
        // Separator only goes between items. Example: [1,2,3] with ", ", "[", "]" gives "[1, 2,
        // 3]".
        string res = prefix;
        int entries = 0;
        var iter = collection.GetEnumerator();
        while (iter.MoveNext())
        {
            if (entries > 0)
            {
                res += saperator;
            }
            // A null element throws here.
            res += iter.Current.ToString();
            entries++;
        }

        res += suffix;
        return res;
    }

    /// <summary>
    /// Returns the first element of the List if list has at least one element else returns default value
    /// </summary>
    public static T GetFirst<T>(this IEnumerable<T> collection)
    {
        var iter = collection.GetEnumerator();

        // An empty collection returns default(T), which cannot be told apart from a stored default
        // value.
        if (iter.MoveNext() == true)
        {
            return iter.Current;
        }
        else
            return default(T);
    }

    /// <summary>
    /// Returns the last element of the List if list has at least one element else returns default value
    /// </summary>
    public static T GetLast<T>(this IEnumerable<T> collection)
    {
        var iter = collection.GetEnumerator();

        T last = default(T);
        // Walks the whole sequence; an empty one returns default(T).
        while (iter.MoveNext() == true)
        {
            last = iter.Current;
        }
        return last;
    }

    #endregion

    #region Number

    ///<summary>
    /// Takes a value and converts it using FormattedString class
    /// with set parameters, so you don't have to do it all manually
    ///</summary>
    public static string ToFormattedString(this double num, bool useCommas = true, bool useK = false)
    {
        return FormattedString.FromDouble(num, useCommas, useK);
    }
    /// <summary>
    /// The int and float overloads give commas by default, while FromDouble called directly does
    /// not.
    /// </summary>
    public static string ToFormattedString(this int num, bool useCommas = true, bool useK = false)
    {
        return FormattedString.FromDouble(num, useCommas, useK);
    }
    public static string ToFormattedString(this float num, bool useCommas = true, bool useK = false)
    {
        return FormattedString.FromDouble(num, useCommas, useK);
    }

    /// <summary>
    /// Returns whether the integer value is in between the range given
    /// </summary>
    public static bool IsInBetween(this int val,int min, int max)
    {
        // Both ends are inclusive; a min above max never matches.
        if (min > max)
            return false;

        if (val > max)
            return false;

        if (val < min)
            return false;

        return true;
    }

    #endregion

    #region String

    /// <summary>
    /// Returns the string truncated and optionally added with dots on the end
    /// </summary>
    public static string Truncate(this string s, int maxLength, int dots = 0)
    {
        var sb = new StringBuilder();

        // The dots are appended only when s is shortened, so the result can be up to maxLength
        // plus dots long.
        if (s.Length > maxLength)
            sb.Append(s.Substring(0, maxLength));
        else
            sb.Append(s);

        for (var i = 0; s.Length > maxLength && i < dots; i++)
            sb.Append(".");

        return sb.ToString();
    }

    #endregion

    #region Unity Types

    ///<summary>
    ///Returns the color as a hex string in the form #RRGGBB
    ///</summary>
    public static string ToHex(this Color color)
    {
        // Turning to Color32 clamps and scales each channel to 0..255; alpha is dropped from the
        // hex string.
        Color32 c = color;
        return "#" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
    }

    ///<summary>
    ///swaps a color's Alpha value
    ///</summary>
    public static Color transparent(this Color color, float transparency = 1f)
    {
        // The argument is transparency, not alpha: 1 gives alpha 0, and 0 gives an opaque colour.
        color.a = 1 - transparency;
        return color;
    }

    ///<summary>
    ///darkens a color's RGB values
    ///</summary>
    public static Color dark(this Color color, float darkness = 1f)
    {
        // Example: darkness 0.25 scales RGB by 0.75. The default of 1 gives black; alpha is left
        // unchanged.
        float r = 1 - darkness;
        color.r *= r;
        color.g *= r;
        color.b *= r;
        return color;
    }

    ///<summary>
    ///Instantiates transform and returns it in the same parent
    ///</summary>
    public static Transform Duplicate(this Transform transformToDuplicate)
    {
        return GameObject.Instantiate(transformToDuplicate, transformToDuplicate.parent);
    }
    ///<summary>
    ///Instantiates transform and returns it in the provided parent
    ///</summary>
    public static Transform Duplicate(this Transform transformToDuplicate, Transform parent)
    {
        return GameObject.Instantiate(transformToDuplicate, parent);
    }
    ///<summary>
    ///Clears all child of given transform
    ///</summary>
    public static void ClearChild(this Transform transformToClearChildOf)
    {
        // Children are gathered before destroying; Destroy only takes effect later, so childCount
        // stays the same during the loop.
        List<GameObject> children = new List<GameObject>();
        for (int i = 0; i < transformToClearChildOf.childCount; i++)
        {
            children.Add(transformToClearChildOf.GetChild(i).gameObject);
        }
        for (int i = 0; i < children.Count; i++)
        {
            GameObject.Destroy(children[i]);
        }
    }

    #endregion
}

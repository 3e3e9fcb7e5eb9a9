/*
 * Makes a given child, or set of children, the only active ones under a transform.
 */
using UnityEngine;

public static class TransformExt
{
    public static void ActivateExclusiveChild(this Transform t, int i)
    {
        for (int j = 0; j < t.childCount; j++)
        {
            t.GetChild(j).gameObject.SetActive(false);
        }
        // i must be a valid child index; every sibling has already been switched off.
        t.GetChild(i).gameObject.SetActive(true);
    }

    public static void ActivateExclusiveChild(this Transform t, int[] i)
    {
        for (int j = 0; j < t.childCount; j++)
        {
            t.GetChild(j).gameObject.SetActive(false);
        }
        // An empty array leaves all children inactive, and repeated indexes are harmless.
        for (int j = 0; j < i.Length; j++)
        {
            t.GetChild(i[j]).gameObject.SetActive(true);
        }
    }
}

/*
 * Copies an inclusive index range of an array into a new array, clamping both ends to the array's
 * bounds instead of throwing.
 */
using UnityEngine;

public static class ArrayExt<T>
{
    /// <summary>
    /// Original array limited to index subsetStart and subsetEnd inclusive
    /// </summary>
    public static T[] SubArray(T[] origArray, int subsetStart, int subsetEnd)
    {
        if (subsetStart >= origArray.Length || subsetEnd < 0)
        {
            return new T[0];
        }

        subsetStart = Mathf.Clamp(subsetStart, 0, origArray.Length - 1);
        subsetEnd = Mathf.Clamp(subsetEnd, 0, origArray.Length - 1);
        // A start after the end clamps the length to 0; for a 10-item array, 3 to 99 copies
        // indices 3 to 9.
        T[] subArray = new T[Mathf.Clamp(subsetEnd - subsetStart + 1, 0, origArray.Length)];
        for (int i = 0; i < subArray.Length; i++)
        {
            subArray[i] = origArray[i + subsetStart];
        }
        return subArray;
    }
}

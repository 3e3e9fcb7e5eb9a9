/*
 * Assigns the same string to every Text in a collection.
 */
using System.Collections.Generic;
using UnityEngine.UI;

public static class TextExtensions
{
    public static void SetCollectionText(this IEnumerable<Text> collection, string text)
    {
        IEnumerator<Text> enumerator = collection.GetEnumerator();

        while (enumerator.MoveNext())
        {
            // Null and destroyed Text components are skipped.
            if (enumerator.Current != null)
            {
                enumerator.Current.text = text;
            }
        }
    }
}

/*
 * Sets the active state of every GameObject in a collection in one call.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameObjectExtensions
{
    public static void SetCollectionActive(this IEnumerable<GameObject> collection, bool active)
    {
        IEnumerator<GameObject> enumerator = collection.GetEnumerator();

        while (enumerator.MoveNext())
        {
            // Unity's null check also skips destroyed objects, so stale entries don't throw.
            if (enumerator.Current != null)
            {
                enumerator.Current.SetActive(active);
            }
        }
    }
}

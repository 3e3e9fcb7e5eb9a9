/*
 * Collects the T components of all descendants of a transform, but not of the transform itself, by
 * walking its children recursively. A child's descendants are added before the child, so the list
 * is in depth-first post-order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Allows functioning like GetComponentsInChildren(),and does NOT use GetComponentInChildren()
/// </summary>
public class ComponentsInChildren<T>
{
    public List<T> comps = new List<T>();

    public ComponentsInChildren(Transform t)
    {
        this.comps.Clear();
        this.ProcessTransform(t);
    }

    /// <summary>
    /// Appends to comps without clearing it, so a second call adds to the earlier results.
    /// </summary>
    public void ProcessTransform(Transform tx)
    {
        for (int i = 0; i < tx.childCount; i++)
        {
            if (tx.GetChild(i).childCount > 0)
            {
                ProcessTransform(tx.GetChild(i));
            }
            T comp = tx.GetChild(i).GetComponent<T>();
            if (comp != null)
            {
                comps.Add(comp);
            }
        }
    }
}

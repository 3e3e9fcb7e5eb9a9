/*
 * When enabled with a target set, logs one line for each public field of the target's type, found
 * through reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class ObservableVarTracker : MonoBehaviour
{
    public MonoBehaviour target;
    public List<ObservableBool> bools;

    void OnEnable()
    {
        if (target == null)
        {
            return;
        }

        FieldInfo[] infos = target.GetType().GetFields();

        foreach (FieldInfo info in infos)
        {
            Debug.LogFormat("{0}", info);
        }
    }
}

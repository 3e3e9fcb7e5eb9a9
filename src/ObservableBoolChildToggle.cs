/*
 * Shows or hides all children of this object to follow a bool observable supplied by the subclass.
 */
using UnityEngine;

public abstract class ObservableBoolChildToggle : MonoBehaviour, IInit
{
    public IObservableVariable<bool> variable;
    public bool invert;
    bool init;

    public abstract IObservableVariable<bool> GetVariable();

    public void Init()
    {
        // Runs at most once, and only in play mode, so the handler is never subscribed twice.
        if (init || !Application.isPlaying)
        {
            return;
        }

        init = true;
        variable = GetVariable();
        // Applies the current value before subscribing, so children are correct even if the value
        // never changes.
        ToggleChildren();
        variable.Updated += ToggleChildren;
    }

    void OnDestroy()
    {
        // Unsubscribes only when Init has subscribed, so the variable stops calling into a
        // destroyed object.
        if (init && variable != null)
        {
            variable.Updated -= ToggleChildren;
        }
    }

    public virtual void ToggleChildren()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Children are active when the value differs from invert: true with invert set hides
            // them.
            transform.GetChild(i).gameObject.SetActive(variable.Value ^ invert);
        }
    }
}

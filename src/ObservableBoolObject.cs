/*
 * Shows or hides its own GameObject to follow a bool observable supplied by the subclass.
 */
using UnityEngine;

public abstract class ObservableBoolObject : MonoBehaviour, IInit
{
    public IObservableVariable<bool> variable;
    public bool invert = false;

    bool i;

    public abstract IObservableVariable<bool> GetVariable();

    void OnDestroy()
    {
        if (i && variable != null)
        {
            variable.Updated -= UpdateActive;
        }
    }

    public virtual void UpdateActive()
    {
        gameObject.SetActive(variable.Value ^ invert);
    }

    public void Init()
    {
        // Subscribes before applying the state: the handler stays attached while the object is
        // inactive, because only OnDestroy removes it, so a later change can show it again.
        if (!i && Application.isPlaying)
        {
            variable = GetVariable();
            variable.Updated += UpdateActive;
            UpdateActive();
            i = true;
        }
    }
}

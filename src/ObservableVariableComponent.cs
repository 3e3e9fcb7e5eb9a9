/*
 * Abstract non-MonoBehaviour base pairing an observable with a Text reference; subclasses supply
 * the variable and the update.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class ObservableVariableComponent<T> : IInitComponent
{
    protected Text textComp;

    public IObservableVariable<T> variable;
    bool init;

    public abstract IObservableVariable<T> GetVariable();

    public abstract void UpdateComp();

    protected override void InitComponent()
    {
        variable = GetVariable();
        variable.Updated += UpdateComp;
        UpdateComp();
    }
}

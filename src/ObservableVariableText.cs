/*
 * Base for labels that show an observable value as text on the required Text component.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public abstract class ObservableVariableText<T> : MonoBehaviour, IInit
{
    protected Text textComp;

    public IObservableVariable<T> variable;
    bool init;

    public abstract IObservableVariable<T> GetVariable();

    void OnDestroy()
    {
        if (init && variable != null)
        {
            variable.Updated -= UpdateTextComp;
        }
    }

    public void Init()
    {
        if (!init && Application.isPlaying)
        {
            textComp = GetComponent<Text>();
            variable = GetVariable();
            variable.Updated += UpdateTextComp;
            UpdateTextComp();
            init = true;
        }
    }

    public virtual void UpdateTextComp()
    {
        // Does nothing while textComp is unset; otherwise writes the value's ToString.
        if (textComp != null)
        {
            textComp.text = variable.Value.ToString();
        }
    }
}

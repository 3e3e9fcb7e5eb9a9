/*
 * Activates whichever object in objects matches the observable's current value in the parallel
 * cases array.
 */
using UnityEngine;

public abstract class ObservableVarObjectSwitch<T> : MonoBehaviour, IInit
{
    public IObservableVariable<T> variable;
    public T[] cases;
    public GameObject[] objects;

    bool init;

    public abstract IObservableVariable<T> GetVariable();

    void OnDestroy()
    {
        if (init && variable != null)
        {
            variable.Updated -= UpdateObjects;
        }
    }

    public void Init()
    {
        if (!init && Application.isPlaying)
        {
            variable = GetVariable();
            variable.Updated += UpdateObjects;
            UpdateObjects();
            init = true;
        }
    }

    public virtual void UpdateObjects()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            // Objects with no matching case are always switched off.
            if (i >= cases.Length)
            {
                objects[i].SetActive(false);
            }
            else
            {
                // With cases {0,1}, objects {A,B,C} and value 1, only B is active; duplicate cases
                // can activate more than one object.
                objects[i].SetActive(variable.Value.Equals(cases[i]));
            }
        }
    }
}

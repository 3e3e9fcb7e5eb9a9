/*
 * Wraps a value and raises Updated whenever it is assigned a different value, so interface code
 * can subscribe instead of polling. Handlers run after the new value is stored and read it through
 * Value. Typed subclasses are marked Serializable so they can appear as serialized fields.
 */
using System;
using UnityEngine;

public class ObservableVariable<T> : IObservableVariable<T>
{
    /// <summary>
    /// Public so it can be serialized; writing it directly changes the value without raising
    /// Updated.
    /// </summary>
    public T m_Value = default(T);

    public ObservableVariable(T value)
    {
        m_Value = value;
    }

    public event Action Updated;

    public T Value {
        get
        {
            return m_Value;
        }

        set
        {
            // For an ObservableInt holding 3, assigning 3 raises nothing and assigning 4 raises
            // Updated once; a null current value always counts as a change.
            if (m_Value == null || !m_Value.Equals(value))
            {
                m_Value = value;

                if (Updated != null)
                {
                    Updated();
                }
            }
        }
    }

    /// <summary>
    /// Fires the update event without changing the value of this variable
    /// </summary>
    public void FireUpdate()
    {
        if (Updated != null)
        {
            Updated();
        }
    }
}

[Serializable]
public class ObservableString : ObservableVariable<string>
{
    public ObservableString(string value) : base(value)
    {
    }

    /// <summary>
    /// Returns the raw string, which may be null.
    /// </summary>
    public override string ToString()
    {
        return Value;
    }
}

[Serializable]
public class ObservableDouble : ObservableVariable<double>
{
    public ObservableDouble(double value) : base(value)
    {
    }
}

[Serializable]
public class ObservableInt : ObservableVariable<int>
{
    public ObservableInt(int value) : base(value)
    {
    }
}

[Serializable]
public class ObservableBool : ObservableVariable<bool>
{
    public ObservableBool(bool value) : base(value)
    {
    }
}

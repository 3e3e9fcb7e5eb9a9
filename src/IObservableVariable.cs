/*
 * A value that views can read and subscribe to: Updated is raised after Value changes.
 */
using System;

public interface IObservableVariable<T>
{
    T Value { get; set; }

    event Action Updated;
}

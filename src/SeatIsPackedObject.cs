/*
 * Binds its ObservableBoolObject base to the seat's isPacked flag.
 */
using UnityEngine;

public class SeatIsPackedObject : ObservableBoolObject
{
    public GameSeat seat;
    public override IObservableVariable<bool> GetVariable()
    {
        return seat.isPacked;
    }
}

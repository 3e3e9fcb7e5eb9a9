/*
 * Binds its ObservableBoolObject base to the seat's isEmpty flag.
 */
using UnityEngine;

public class SeatIsEmptyObject : ObservableBoolObject
{
    public GameSeat seat;

    public override IObservableVariable<bool> GetVariable()
    {
        return seat.isEmpty;
    }
}

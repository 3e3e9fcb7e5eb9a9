/*
 * Binds its ObservableBoolObject base to the seat's isDealer flag.
 */
using UnityEngine;

public class SeatIsDealerObject : ObservableBoolObject
{
    public GameSeat seat;

    public override IObservableVariable<bool> GetVariable()
    {
        return seat.isDealer;
    }
}

/*
 * Binds its ObservableBoolObject base to the seat's isMine flag.
 */
using UnityEngine;

public class SeatIsMineObject : ObservableBoolObject
{
    public GameSeat seat;

    public override IObservableVariable<bool> GetVariable()
    {
        return seat.isMine;
    }
}

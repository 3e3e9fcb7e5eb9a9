/*
 * Binds its ObservableBoolObject base to the seat's hasTurn flag.
 */
using UnityEngine;

public class SeatHasTurnObject : ObservableBoolObject
{
    public GameSeat seat;

    public override IObservableVariable<bool> GetVariable()
    {
        return seat.hasTurn;
    }
}

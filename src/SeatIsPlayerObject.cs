/*
 * Binds its ObservableBoolObject base to the seat's isPlayer flag.
 */
using UnityEngine;

public class SeatIsPlayerObject : ObservableBoolObject
{
    public GameSeat seat;

    public override IObservableVariable<bool> GetVariable()
    {
        return seat.isPlayer;
    }
}

/*
 * Binds its ObservableBoolObject base to the seat's isWinner flag.
 */
using UnityEngine;

public class SeatIsWinnerObject : ObservableBoolObject
{
    public GameSeat seat;

    public override IObservableVariable<bool> GetVariable()
    {
        return seat.isWinner;
    }
}

/*
 * Binds its ObservableBoolObject base to the seat's canBet flag.
 */
using UnityEngine;

public class SeatCanBetObject : ObservableBoolObject
{
    public GameSeat seat;

    public override IObservableVariable<bool> GetVariable()
    {
        return seat.canBet;
    }
}

/*
 * Binds its ObservableBoolObject base to the seat's hasSeenCards flag.
 */
using UnityEngine;

public class SeatHasSeenCardsObject : ObservableBoolObject
{
    public GameSeat seat;

    public override IObservableVariable<bool> GetVariable()
    {
        return seat.hasSeenCards;
    }
}

/*
 * Binds a text label to the seat's minBetAmount through the ObservableVariableText base.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeatMinBetText : ObservableVariableText<double>
{
    public GameSeat seat;

    public override IObservableVariable<double> GetVariable()
    {
        return seat.minBetAmount;
    }
}

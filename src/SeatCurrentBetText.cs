/*
 * Binds a text label to the seat's currentBetAmount through the ObservableVariableText base.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeatCurrentBetText : ObservableVariableText<double>
{
    public GameSeat seat;

    public override IObservableVariable<double> GetVariable()
    {
        return seat.currentBetAmount;
    }
}

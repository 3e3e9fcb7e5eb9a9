/*
 * Binds a text label to the seat's amount through the ObservableVariableText base.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeatAmountText : ObservableVariableText<double>
{
    public GameSeat seat;

    public override IObservableVariable<double> GetVariable()
    {
        return seat.amount;
    }
}

/*
 * Binds a text label to the seat's username through the ObservableVariableText base.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeatUsernameText : ObservableVariableText<string>
{
    public GameSeat seat;

    public override IObservableVariable<string> GetVariable()
    {
        return seat.username;
    }
}

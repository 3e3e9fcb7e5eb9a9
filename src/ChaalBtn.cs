/*
 * Binds to the seat's canPlayChaal flag through the ObservableBoolObject base. A click places a
 * chaal with the seat's current bet and clears hasTurn.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChaalBtn : ObservableBoolObject, IPointerClickHandler
{
    public GameTable table;
    public GameSeat seat;

    public override IObservableVariable<bool> GetVariable()
    {
        return seat.canPlayChaal;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        table.PlaceChaal(seat.currentBetAmount.Value);
        seat.hasTurn.Value = false;
    }
}

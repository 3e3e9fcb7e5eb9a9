/*
 * Binds to the seat's canShow flag through the ObservableBoolObject base. A click requests a show
 * with the seat's current bet and clears hasTurn.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShowBtn : ObservableBoolObject, IPointerClickHandler
{
    public GameTable table;
    public GameSeat seat;

    public override IObservableVariable<bool> GetVariable()
    {
        return seat.canShow;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        table.RequestShow(seat.currentBetAmount.Value);
        seat.hasTurn.Value = false;
    }
}

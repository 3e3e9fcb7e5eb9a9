/*
 * Binds to the seat's canSideshow flag through the ObservableBoolObject base. A click requests a
 * sideshow with the seat's current bet and clears hasTurn.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SideshowBtn : ObservableBoolObject, IPointerClickHandler
{
    public GameTable table;
    public GameSeat seat;

    public override IObservableVariable<bool> GetVariable()
    {
        return seat.canSideshow;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        table.ReqestSideShow(seat.currentBetAmount.Value);
        seat.hasTurn.Value = false;
    }
}

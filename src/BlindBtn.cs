/*
 * Binds to the seat's canPlayBlind flag through the ObservableBoolObject base. A click places a
 * blind with the seat's current bet and clears hasTurn.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;  

public class BlindBtn : ObservableBoolObject, IPointerClickHandler
{
    public GameTable table;
    public GameSeat seat;

    public override IObservableVariable<bool> GetVariable()
    {
        return seat.canPlayBlind;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        table.PlaceBlind(seat.currentBetAmount.Value);
        seat.hasTurn.Value = false;
    }
}

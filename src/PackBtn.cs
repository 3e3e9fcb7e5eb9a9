/*
 * A click packs through the table and clears this seat's hasTurn flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PackBtn : MonoBehaviour, IPointerClickHandler
{
    public GameTable table;
    public GameSeat seat;
    public void OnPointerClick(PointerEventData eventData)
    {
        table.Pack();
        seat.hasTurn.Value = false;
    }
}

/*
 * Shows this button only while some seat is empty and no seat is marked as mine. Init subscribes
 * to every seat's isEmpty updates once, and only in play mode. OnDestroy removes those
 * subscriptions. A click asks the table to take the seat at this seat's index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TakeSeatButton : MonoBehaviour, IPointerClickHandler, IInit
{
  public GameTable table;
  public GameSeat seat;

  bool init = false;
  ShieldedAction updateBtnAction;
  public void Init()
  {
    if (init == false && Application.isPlaying)
    {
      for (int i = 0; i < table.seats.Count; i++)
      {
        table.seats[i].isEmpty.Updated += SeatUpdated;
      }

      init = true;
      print("TakeSeatButton Init " + seat.name);
    }
  }

  void OnDestroy()
  {
    if (init)
    {
      for (int i = 0; i < table.seats.Count; i++)
      {
        table.seats[i].isEmpty.Updated -= SeatUpdated;
      }

      init = false;
    }
  }

  /// <summary>
  /// The first update creates the ShieldedAction with UpdateBtn, and later updates call Hit on it.
  /// </summary>
  void SeatUpdated()
  {
    if (updateBtnAction == null)
    {
      updateBtnAction = new ShieldedAction(UpdateBtn, 0f);
    }
    else
    {
      updateBtnAction.Hit();
    }
  }

  void UpdateBtn()
  {
    bool canTakeSeat = false;
    for (int i = 0; i < table.seats.Count; i++)
    {
      if (table.seats[i].isEmpty.Value == true)
      {
        canTakeSeat = true;
      }
      else
      {
        if (table.seats[i].isMine.Value == true)
        {
          // A seat marked as mine forces false and ends the scan, even if an empty seat came
          // earlier.
          canTakeSeat = false;
          break;
        }
      }
    }
    gameObject.SetActive(canTakeSeat);
  }

  public void OnPointerClick(PointerEventData eventData)
  {
    table.TakeSeat(table.seats.IndexOf(seat));
  }
}

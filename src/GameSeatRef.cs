/*
 * Hands one GameSeat reference to every seat-bound component under this object, so a seat's UI can
 * be wired from a single place. Awake looks up the seat from the hierarchy only when none is
 * assigned. It then writes that seat into each listed component type found under this transform.
 * Because of ExecuteInEditMode, Awake also runs in the editor, so the references are filled there
 * too.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class GameSeatRef : MonoBehaviour
{
    public GameSeat seat;

    void Awake()
    {
        AssignSeatRef();
    }

    /// <summary>
    /// An assigned seat is kept. A null one is looked up, and it can stay null if no seat name in
    /// the scene matches.
    /// </summary>
    void AssignSeatRef()
    {
        if (seat == null)
        {
            seat = GameSeat.FindRelatedSeat(transform);
        }
        // Each block below follows the same pattern for one component type: collect those
        // components under this transform and overwrite their seat field. A new seat-bound type is
        // wired only if it gets its own block here. SeatIsPlayerObject and SeatMinBetText have no
        // block, so they keep whatever seat they were given.
        ComponentsInChildren<SeatAmountText> t1 = new ComponentsInChildren<SeatAmountText>(transform);
        for (int i = 0; i < t1.comps.Count; i++)
        {
            t1.comps[i].seat = seat;
        }
        ComponentsInChildren<SeatAvatarImage> t2 = new ComponentsInChildren<SeatAvatarImage>(transform);
        for (int i = 0; i < t2.comps.Count; i++)
        {
            t2.comps[i].seat = seat;
        }
        ComponentsInChildren<SeatCanBetObject> t3 = new ComponentsInChildren<SeatCanBetObject>(transform);
        for (int i = 0; i < t3.comps.Count; i++)
        {
            t3.comps[i].seat = seat;
        }
        ComponentsInChildren<SeatCurrentBetText> t4 = new ComponentsInChildren<SeatCurrentBetText>(transform);
        for (int i = 0; i < t4.comps.Count; i++)
        {
            t4.comps[i].seat = seat;
        }
        ComponentsInChildren<SeatHasSeenCardsObject> t5 = new ComponentsInChildren<SeatHasSeenCardsObject>(transform);
        for (int i = 0; i < t5.comps.Count; i++)
        {
            t5.comps[i].seat = seat;
        }
        ComponentsInChildren<SeatHasTurnObject> t6 = new ComponentsInChildren<SeatHasTurnObject>(transform);
        for (int i = 0; i < t6.comps.Count; i++)
        {
            t6.comps[i].seat = seat;
        }
        ComponentsInChildren<SeatIsDealerObject> t7 = new ComponentsInChildren<SeatIsDealerObject>(transform);
        for (int i = 0; i < t7.comps.Count; i++)
        {
            t7.comps[i].seat = seat;
        }
        ComponentsInChildren<SeatIsEmptyObject> t8 = new ComponentsInChildren<SeatIsEmptyObject>(transform);
        for (int i = 0; i < t8.comps.Count; i++)
        {
            t8.comps[i].seat = seat;
        }
        ComponentsInChildren<SeatIsMineObject> t9 = new ComponentsInChildren<SeatIsMineObject>(transform);
        for (int i = 0; i < t9.comps.Count; i++)
        {
            t9.comps[i].seat = seat;
        }
        ComponentsInChildren<SeatIsPackedObject> t10 = new ComponentsInChildren<SeatIsPackedObject>(transform);
        for (int i = 0; i < t10.comps.Count; i++)
        {
            t10.comps[i].seat = seat;
        }
        ComponentsInChildren<SeatIsWinnerObject> t11 = new ComponentsInChildren<SeatIsWinnerObject>(transform);
        for (int i = 0; i < t11.comps.Count; i++)
        {
            t11.comps[i].seat = seat;
        }
        ComponentsInChildren<SeatNotifier> t12 = new ComponentsInChildren<SeatNotifier>(transform);
        for (int i = 0; i < t12.comps.Count; i++)
        {
            t12.comps[i].seat = seat;
        }
        ComponentsInChildren<SeatUsernameText> t13 = new ComponentsInChildren<SeatUsernameText>(transform);
        for (int i = 0; i < t13.comps.Count; i++)
        {
            t13.comps[i].seat = seat;
        }
        ComponentsInChildren<ChatMsgReceiver> t14 = new ComponentsInChildren<ChatMsgReceiver>(transform);
        for (int i = 0; i < t14.comps.Count; i++)
        {
            t14.comps[i].seat = seat;
        }
        ComponentsInChildren<GameCard> t15 = new ComponentsInChildren<GameCard>(transform);
        for (int i = 0; i < t15.comps.Count; i++)
        {
            t15.comps[i].seat = seat;
        }
        ComponentsInChildren<GiftsParent> t16 = new ComponentsInChildren<GiftsParent>(transform);
        for (int i = 0; i < t16.comps.Count; i++)
        {
            t16.comps[i].seat = seat;
        }
        ComponentsInChildren<TakeSeatButton> t17 = new ComponentsInChildren<TakeSeatButton>(transform);
        for (int i = 0; i < t17.comps.Count; i++)
        {
            t17.comps[i].seat = seat;
        }
        // SeatTransform is also looked for on this object itself and, when there, added to the list
        // found under it.
        ComponentsInChildren<SeatTransform> t18 = new ComponentsInChildren<SeatTransform>(transform);
        // The empty catch swallows any exception from this lookup, so the loop below still runs
        // over the components already collected.
        try
        {
            SeatTransform own = transform.GetComponent<SeatTransform>();
            if (own != null)
                t18.comps.Add(own);
        }
        catch { }
        // The seat reaches each SeatTransform here before that component's next OnEnable. OnEnable
        // then copies the component's own transform into seat.seatTransform.
        for (int i = 0; i < t18.comps.Count; i++)
        {
            t18.comps[i].seat = seat;
        }
    }
}

/*
 * Holds one seat's state as observable values that UI components bind to: occupancy, player info,
 * cards, and the options for the current turn. Other scripts write these values, and the bound
 * components react to their updates. FindRelatedSeat works out which seat a UI object belongs to
 * from the names in its hierarchy. Notify passes a message and a duration to whatever is
 * subscribed to NewNotification.
 */
using System;
using System.Runtime;
using UnityEngine;
using UnityEngine.UI;

public class GameSeat : MonoBehaviour
{
    [Header("Scene References")]
    public Transform seatTransform;
    public GiftsParent giftsParent;
    public ObservableBool isEmpty = new ObservableBool(false);
    public ObservableBool isMine = new ObservableBool(false);

    [Header("Player Info")]
    public ObservableInt id = new ObservableInt(0);
    public ObservableString username = new ObservableString(string.Empty);
    public ObservableString avatarId = new ObservableString(string.Empty);
    public ObservableBool isPlayer = new ObservableBool(false);
    public ObservableDouble amount = new ObservableDouble(0);
    /// <summary>
    /// There are three card slots, and each one starts at -1.
    /// </summary>
    public ObservableInt[] cards = new ObservableInt[] { new ObservableInt(-1), new ObservableInt(-1), new ObservableInt(-1) };
    public ObservableBool hasSeenCards = new ObservableBool(false);
    public ObservableBool isDealer = new ObservableBool(false);
    public ObservableBool isShowing = new ObservableBool(false);
    public ObservableBool isWinner = new ObservableBool(false);
    public ObservableBool isPacked = new ObservableBool(false);

    [Header("Turn Info")]
    public ObservableBool hasTurn = new ObservableBool(false);
    public ObservableInt turnTimer = new ObservableInt(0);
    public ObservableBool canBet = new ObservableBool(false);
    public ObservableDouble minBetAmount = new ObservableDouble(0);
    public ObservableDouble maxBetAmount = new ObservableDouble(0);
    public ObservableDouble currentBetAmount = new ObservableDouble(0);
    public ObservableBool canPlayBlind = new ObservableBool(false);
    public ObservableBool canPlayChaal = new ObservableBool(false);
    public ObservableBool canSideshow = new ObservableBool(false);
    public ObservableBool canShow = new ObservableBool(false);

    public event Action<string, float> NewNotification;

    void SetEmptyTrue()
    {
        isEmpty.Value = true;
    }

    void SetEmptyFalse()
    {
        isEmpty.Value = false;
    }
    /// <summary>
    /// Walks up from t to the first ancestor whose name contains "Seat (". It then picks the
    /// GameSeat whose object name is contained in that ancestor's name. For example, an ancestor
    /// named "Seat (2) Panel" matches a seat object named "Seat (2)". If several seats match, the
    /// last one in the array wins.
    /// </summary>
    public static GameSeat FindRelatedSeat(Transform t)
    {
        GameSeat relatedSeat = null;
        int loop = 0;

        Transform _t = t;
        // The walk stops at a Canvas, past the root or after 100 parents so a hierarchy with no
        // seat ancestor cannot loop forever.
        while (relatedSeat == null)
        {
            // Once an ancestor named like a seat is reached, the walk ends, even if no GameSeat
            // name matches it.
            if (_t.name.Contains("Seat ("))
            {
                GameSeat[] seats = FindObjectsOfType<GameSeat>();
                for (int i = 0; i < seats.Length; i++)
                {
                    if (_t.gameObject.name.Contains(seats[i].gameObject.name))
                    {
                        relatedSeat = seats[i];
                    }
                }
                break;
            }
            else if (_t.GetComponent<Canvas>() != null)
            {
                break;
            }
            else
            {
                _t = _t.parent;
                loop++;
                if (loop == 100 || _t == null)
                {
                    break;
                }
            }
        }

        // When nothing matched, any seat whose name contains "1" overwrites the result, so the
        // last such seat in the array is returned. The result is null only if no seat name
        // contains "1".
        if (relatedSeat == null)
        {
            GameSeat[] seats = FindObjectsOfType<GameSeat>();
            for (int i = 0; i < seats.Length; i++)
            {
                if (seats[i].gameObject.name.Contains("1"))
                {
                    relatedSeat = seats[i];
                }
            }
        }
        return relatedSeat;
    }
    /// <summary>
    /// Callers that omit time pass 3. If nothing is subscribed, the message is dropped.
    /// </summary>
    public void Notify(string msg, float time = 3.0f)
    {
        NewNotification?.Invoke(msg, time);
    }
}

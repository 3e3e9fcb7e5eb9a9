/*
 * Enables the button only while the seat's current bet is below its maximum. A click sets the bet
 * straight to that maximum instead of stepping it up.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BetIncreaseBtn : MonoBehaviour
{
    public GameTable table;
    public GameSeat seat;
    public Button button;

    void OnEnable()
    {
        seat.currentBetAmount.Updated += UpdateState;
        seat.maxBetAmount.Updated += UpdateState;
        button.onClick.AddListener(OnBtnClick);
        // This runs once right away, so the button's state matches the current values before
        // either one updates.
        UpdateState();
    }

    void OnDisable()
    {
        seat.currentBetAmount.Updated -= UpdateState;
        seat.maxBetAmount.Updated -= UpdateState;
        button.onClick.RemoveListener(OnBtnClick);
    }

    void UpdateState()
    {
        button.interactable = seat.currentBetAmount.Value < seat.maxBetAmount.Value;
    }

    public void OnBtnClick()
    {
        seat.currentBetAmount.Value = seat.maxBetAmount.Value;
    }
}

/*
 * Drives the showdown and side show panels from the table's Showdown and Sideshow events. Each
 * event stores its data, looks up the winner's and packed player's seats by name, and restarts the
 * matching panel by switching both panels off and that one on. The public methods then act on
 * those two seats, reading which panel is active to choose between showdown and side show data.
 * They move the seats into that panel and back, mark them, and reveal their cards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShowdownHandler : MonoBehaviour {
    public GameTable gameTable;
    public GameObject showdownObject;
    public Transform showdownPlayersParent;
    public GameObject sideshowObject;
    public Transform sideshowPlayersParent;

    private GameTable.SideshowData sideshowData;
    private GameTable.ShowdownData showdownData;

    private Transform playersOldParent;
    
    /// <summary>
    /// Seats found by the last event; null when a name matched no seat.
    /// </summary>
    private GameSeat winnerPlayer, packedPlayer;
    private float cardsDelay;

    public void OnEnable() {
        gameTable.Sideshow += OnSideshow;
        gameTable.Showdown += OnShowdown;
    }

    private void OnDisable() {
        gameTable.Sideshow -= OnSideshow;
        gameTable.Showdown -= OnShowdown;
    }

    /// <summary>
    /// Both seats are reset first, so a name with no seat leaves null rather than a seat from an
    /// earlier result. Switching the panel off and on restarts it even if it is already shown.
    /// </summary>
    private void OnShowdown(GameTable.ShowdownData obj) { //Winner Card then Packed Cards
        showdownData = obj;

        winnerPlayer = null;
        packedPlayer = null;
        for (int i = 0; i < gameTable.seats.Count; i++) {
            if (gameTable.seats[i].username.Value.Equals(showdownData.winnerPlayer, System.StringComparison.OrdinalIgnoreCase)) {
                winnerPlayer = gameTable.seats[i];
            }
            if (gameTable.seats[i].username.Value.Equals(showdownData.packedPlayer, System.StringComparison.OrdinalIgnoreCase)) {
                packedPlayer = gameTable.seats[i];
            }
        }

        sideshowObject.SetActive(false);
        showdownObject.SetActive(false);
        showdownObject.SetActive(true);
    }

    private void OnSideshow(GameTable.SideshowData obj) {
        sideshowData = obj;
        
        winnerPlayer = null;
        packedPlayer = null;
        for (int i = 0; i < gameTable.seats.Count; i++) {
            if (gameTable.seats[i].username.Value.Equals(sideshowData.winnerPlayer, System.StringComparison.OrdinalIgnoreCase)) {
                winnerPlayer = gameTable.seats[i];
            }
            if (gameTable.seats[i].username.Value.Equals(sideshowData.packedPlayer, System.StringComparison.OrdinalIgnoreCase)) {
                packedPlayer = gameTable.seats[i];
            }
        }
        
        sideshowObject.SetActive(false);
        showdownObject.SetActive(false);
        sideshowObject.SetActive(true);
    }

    public void SetPlayersNewParent() {
        // Targets the showdown parent while that panel is active, and otherwise the side show
        // parent. The old parent is kept in a single field, so both seats should share one; if
        // they differ, the packed seat's parent is the one kept.
        Transform newPlayersParent = showdownObject.activeSelf ? showdownPlayersParent : sideshowPlayersParent;
        if(newPlayersParent != null) {
            if(winnerPlayer != null) {
                if(playersOldParent != winnerPlayer.seatTransform.parent) {
                    playersOldParent = winnerPlayer.seatTransform.parent;
                }
                winnerPlayer.seatTransform.SetParent(newPlayersParent);
            }
            if(packedPlayer != null) {
                if(playersOldParent != packedPlayer.seatTransform.parent) {
                    playersOldParent = packedPlayer.seatTransform.parent;
                }
                packedPlayer.seatTransform.SetParent(newPlayersParent);
            }
        }
    }

    public void SetPlayersOldParent() {
        Transform newPlayersParent = showdownObject.activeSelf ? showdownPlayersParent : sideshowPlayersParent;
        // Moves every child of both panel parents, not just the two seats, back to the remembered
        // parent. Walking from the last child keeps indices valid as each child is moved out.
        for(int i = 0; i < 2; i++) {
            newPlayersParent = i == 0 ? showdownPlayersParent : sideshowPlayersParent;
            if(newPlayersParent != null) {
                for(int j = newPlayersParent.childCount - 1; j >= 0; j--) {
                    newPlayersParent.GetChild(j).SetParent(playersOldParent);
                }
            }
        }
    }

    public void SetPlayerShowing(bool b) {
        if (winnerPlayer != null) {
            winnerPlayer.isShowing.Value = b;
        }
        if (packedPlayer != null) {
            packedPlayer.isShowing.Value = b;
        }
    }

    /// <summary>
    /// Marks nothing if the winner's name matched no seat.
    /// </summary>
    public void SetPlayerWinner() {
        if (winnerPlayer != null) {
            winnerPlayer.isWinner.Value = true;
        }
        AudioPlayer.PlaySFX("Winner");
    }

    public void SetPlayerPacked() {
        if (packedPlayer != null) {
            packedPlayer.isPacked.Value = true;
        }
        AudioPlayer.PlaySFX("Packed");
    }

    public void OpenCards(float _delay) {
        // Stopping by name first restarts the reveal if one is already running.
        cardsDelay = _delay;
        StopCoroutine("SetCards_c");
        StartCoroutine("SetCards_c");
    }

    /// <summary>
    /// Reveals the winner's cards, then the packed player's, one slot at a time with cardsDelay
    /// between them. Each hand must be no longer than the seat's card slots.
    /// </summary>
    private IEnumerator SetCards_c() {
        int[] cards = new int[0];
        GameSeat seat = null;
        for (int i = 0; i < 2; i++) {
            if (i == 0) {
                seat = winnerPlayer;
                cards = showdownObject.activeSelf ? showdownData.winnerCards : sideshowData.winnerCards;
            } else {
                seat = packedPlayer;
                cards = showdownObject.activeSelf ? showdownData.packedCards : sideshowData.packedCards;
            }
            // A name that matched no seat has no cards to reveal.
            if (seat == null) {
                continue;
            }
            print(seat.name + " " + cards.Length);
            for (int j = 0; j < cards.Length; j++) {
                seat.cards[j].Value = cards[j];
                yield return new WaitForSeconds(cardsDelay);
            }
        }
    }

    public void DistributeAmounts() {
    }
}

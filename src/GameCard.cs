/*
 * Shows one of a seat's three cards and follows its updates: -2 no card (image hidden), -1 the
 * card back, 0 to 51 that card's face.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCard : MonoBehaviour
{
    public GameSeat seat;
    public int cardIndex;
    public Image image;
    public Sprite backSprite;
    public Sprite[] faceSprites = new Sprite[52];

    void OnEnable()
    {
        seat.cards[cardIndex].Updated += UpdateCard;
        UpdateCard();
    }

    void OnDisable()
    {
        seat.cards[cardIndex].Updated -= UpdateCard;
    }

    void UpdateCard()
    {
        int card = seat.cards[cardIndex].Value;
        image.enabled = card >= -1;
        if (card == -1)
        {
            image.sprite = backSprite;
        }
        else if (card >= 0 && card < faceSprites.Length)
        {
            image.sprite = faceSprites[card];
        }
    }
}

/*
 * Keeps the image set to the sprite that avatarColection returns for the seat's avatarId. It
 * refreshes once on enable and again on every avatarId update.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeatAvatarImage : MonoBehaviour
{
    public SpriteCollection avatarColection;
    public Image image;
    public GameSeat seat;

    void OnEnable()
    {
        seat.avatarId.Updated += UpdateAvatar;
        UpdateAvatar();
    }

    void OnDisable()
    {
        seat.avatarId.Updated -= UpdateAvatar;
    }

    void UpdateAvatar()
    {
        image.sprite = avatarColection.GetSpriteByIndex(seat.avatarId.Value);
    }
}

/*
 * Shows the avatar sprite for the player's avatar id, redrawn from the AvatarId observable; a
 * non-numeric id selects sprite index 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserAvatarImage : ObservableVariableComponent<string>
{
    public SpriteCollection spriteCollection;
    public Image image;


    public override IObservableVariable<string> GetVariable()
    {
        return UserInfo.AvatarId;
    }

    public override void UpdateComp()
    {
        image.sprite = spriteCollection.GetSpriteByIndex(UserInfo.avatarIdParsed);
    }

    protected override void ValidateEditor()
    {
        image = GetComponent<Image>();
    }
}

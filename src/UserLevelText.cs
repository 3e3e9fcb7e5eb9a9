/*
 * Shows the player's level as plain text, refreshed from Level; it does nothing without a text
 * component.
 */
using UnityEngine;

public class UserLevelText : ObservableVariableText<int>
{
    public override IObservableVariable<int> GetVariable()
    {
        return UserInfo.Level;
    }

    public override void UpdateTextComp()
    {
        if (textComp != null)
        {
            textComp.text = UserInfo.level.ToString();
        }
    }
}

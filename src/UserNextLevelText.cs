/*
 * Shows the level one above the current level, so level 4 displays 5, refreshed from Level.
 */
using UnityEngine;

public class UserNextLevelText : ObservableVariableText<int>
{

    public override IObservableVariable<int> GetVariable()
    {
        return UserInfo.Level;
    }

    public override void UpdateTextComp()
    {
        if (textComp != null)
        {
            textComp.text = (UserInfo.level + 1).ToString();
        }
    }
}

/*
 * Shows the upper experience bound of the current level's range, bound to NextXP.
 */
using UnityEngine;

public class UserNextXpText : ObservableVariableText<int>
{

    public override IObservableVariable<int> GetVariable()
    {
        return UserInfo.NextXP;
    }
}

/*
 * Shows the lower experience bound of the current level's range, bound to LastXP.
 */
using UnityEngine;

public class UserLastXpText : ObservableVariableText<int>
{

    public override IObservableVariable<int> GetVariable()
    {
        return UserInfo.LastXP;
    }
}

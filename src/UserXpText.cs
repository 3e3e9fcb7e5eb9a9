/*
 * Shows the player's current experience total, bound to the XP observable.
 */
using UnityEngine;

public class UserXpText : ObservableVariableText<int>
{

    public override IObservableVariable<int> GetVariable()
    {
        return UserInfo.XP;
    }
}

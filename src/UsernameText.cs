/*
 * Shows the player's username, bound to the Username observable.
 */
using UnityEngine;

public class UsernameText : ObservableVariableText<string>
{
    public override IObservableVariable<string> GetVariable()
    {
        return UserInfo.Username;
    }
}

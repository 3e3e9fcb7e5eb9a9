/*
 * Shows the player's email, bound to the Email observable.
 */
using UnityEngine;

public class UserEmailText : ObservableVariableText<string>

{
    public override IObservableVariable<string> GetVariable()
    {
        return UserInfo.Email;
    }
}

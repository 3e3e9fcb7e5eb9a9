/*
 * Shows the player's balance formatted by ToFormattedString, refreshed from Balance; it skips the
 * update when no text component is set.
 */
using UnityEngine;

public class UserBalanceText : ObservableVariableText<double>

{
    public override IObservableVariable<double> GetVariable()
    {
        return UserInfo.Balance;
    }

    public override void UpdateTextComp()
    {
        if (textComp != null)
        {
            textComp.text = UserInfo.balance.ToFormattedString(true, false);
        }
    }
}

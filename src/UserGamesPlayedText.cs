/*
 * Shows the games played count as plain text, refreshed from GamesPlayed; it does nothing without
 * a text component.
 */
using UnityEngine;

public class UserGamesPlayedText : ObservableVariableText<int>
{
    public override IObservableVariable<int> GetVariable()
    {
        return UserInfo.GamesPlayed;
    }

    public override void UpdateTextComp()
    {
        if (textComp != null)
        {
            textComp.text = UserInfo.gamesPlayed.ToString();
        }
    }
}

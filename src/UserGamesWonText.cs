/*
 * Shows the games won count as plain text, refreshed from GamesWon; it does nothing without a text
 * component.
 */
using UnityEngine;

public class UserGamesWonText : ObservableVariableText<int>
{

    public override IObservableVariable<int> GetVariable()
    {
        return UserInfo.GamesWon;
    }

    public override void UpdateTextComp()
    {
        if (textComp != null)
        {
            textComp.text = UserInfo.gamesWon.ToString();
        } 
    }
}

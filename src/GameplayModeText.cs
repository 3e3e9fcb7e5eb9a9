/*
 * Shows the table's gameMode as a label: the value 1 reads "Muflis", and every other value reads
 * "Classic". Each write checks textComp, so a missing Text component is skipped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameplayModeText : ObservableVariableText<int>
{
    public GameTable table;

    public override IObservableVariable<int> GetVariable()
    {
        return table.gameMode;
    }

    public override void UpdateTextComp()
    {
        if (table.gameMode.Value == 1)
        {
            if (textComp) textComp.text = "Muflis";
        }
        else
        {
            if (textComp) textComp.text = "Classic";
        }
    }
}

/*
 * Supplies the table's tableName value to the text display base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTableIDText : ObservableVariableText<string> {
    public GameTable table;
    public override IObservableVariable<string> GetVariable() {
        return table.tableName;
    }
}

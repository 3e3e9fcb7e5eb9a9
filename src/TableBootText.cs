/*
 * Supplies the table's bootValue to the text display base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableBootText : ObservableVariableText<double> {
    public GameTable table;
    public override IObservableVariable<double> GetVariable() {
        return table.bootValue;
    }
}

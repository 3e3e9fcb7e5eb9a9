/*
 * Supplies the table's potLimit value to the text display base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class PotLimitText : ObservableVariableText<double> {
    public GameTable table;
    public override IObservableVariable<double> GetVariable() {
        return table.potLimit;
    }
}

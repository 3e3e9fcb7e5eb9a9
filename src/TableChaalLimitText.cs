/*
 * Supplies the table's chaalLimit value to the text display base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableChaalLimitText : ObservableVariableText<double> {
    public GameTable table;
    public override IObservableVariable<double> GetVariable() {
        return table.chaalLimit;
    }
}

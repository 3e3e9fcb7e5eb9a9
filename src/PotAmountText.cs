/*
 * Supplies the table's potAmount value to the text display base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class PotAmountText : ObservableVariableText<double> {
    public GameTable table;
    public override IObservableVariable<double> GetVariable() {
        return table.potAmount;
    }
}

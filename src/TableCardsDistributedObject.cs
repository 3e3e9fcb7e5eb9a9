/*
 * Supplies the table's cardsDistributed flag to the ObservableBoolObject base class.
 */
using UnityEngine;

public class TableCardsDistributedObject : ObservableBoolObject {
    public GameTable table;
    public override IObservableVariable<bool> GetVariable() {
        return table.cardsDistributed;
    }
}

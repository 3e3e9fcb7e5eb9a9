/// <summary>
/// Binds a text display to the assigned table's name variable.
/// </summary>
public class TableNameText : ObservableVariableText<string>
{
    public GameTable table;

    public override IObservableVariable<string> GetVariable()
    {
        return table.tableName;
    }
}

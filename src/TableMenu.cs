/*
 * Lets the player get into a table through a quick match for classic (mode 0) or Mufliss (mode 1),
 * by joining a private table by name, or by creating one. Each request is an awaited server
 * message with a hidden loading process. On success the table id goes to
 * GameTable.RequestGameStart; on failure the process is removed and a toast is shown. Quick-match
 * callbacks live in static fields, so only the latest request's callbacks run, and both are
 * cleared after any response.
 */
using static TeenPatti.Messages;
using ServerApplication;
using UnityEngine;
using UnityEngine.UI;

public class TableMenu : MonoBehaviour
{
    [Header("Classic")]
    public Button joinClassicTableButton;

    [Header("Mufliss")]
    public Button joinMuflissTableButton;

    [Header("Private")]
    public InputField joinTableNameField;
    public Button joinPrivateTableButton;

    [Space]
    public InputField createTableNameField;
    public InputField bootAmountField;
    public InputField gameModeField;
    public Button createPrivateTableButton;



    /// <summary>
    /// Set by the classic or Mufliss button just before RequestTable reads it.
    /// </summary>
    int requestedMode;
    string requestedMoneyType = "Real Money";
    int requestedMaxPlayers = 5;

    /// <summary>
    /// lastRecievedTable holds the id from the latest table response. lastJoinedTable is set only
    /// when joining or creating a private table.
    /// </summary>
    public static string lastRecievedTable = string.Empty;
    public static string lastJoinedTable = string.Empty;
    /// <summary>
    /// Static, so a second quick-match request sent before the first response replaces the first
    /// caller's callbacks.
    /// </summary>
    private static System.Action<string> quickMatchCallback, quickMatchFailCallback;

    private void OnEnable()
    {
        joinClassicTableButton.onClick.AddListener(GetClassicTable);

        // The Mufliss and private-table buttons are optional and are wired only when assigned. The
        // classic button and the boot field are wired without a check.
        if (joinMuflissTableButton)
        {
            joinMuflissTableButton.onClick.AddListener(GetMuflissTable);
        }

        if (joinPrivateTableButton)
        {
            joinPrivateTableButton.onClick.AddListener(JoinPrivateTable);
        }

        if (createPrivateTableButton)
        {
            createPrivateTableButton.onClick.AddListener(CreatePrivateTable);
        }

        bootAmountField.onValueChanged.AddListener(OnBootAmountEntered);
    }

    private void OnDisable()
    {
        joinClassicTableButton.onClick.RemoveListener(GetClassicTable);

        if (joinMuflissTableButton)
        {
            joinMuflissTableButton.onClick.RemoveListener(GetMuflissTable);
        }

        if (joinPrivateTableButton)
        {
            joinPrivateTableButton.onClick.RemoveListener(JoinPrivateTable);
        }

        if (createPrivateTableButton)
        {
            createPrivateTableButton.onClick.RemoveListener(CreatePrivateTable);
        }

        bootAmountField.onValueChanged.RemoveListener(OnBootAmountEntered);
    }

    void GetClassicTable()
    {
        Debug.Log("GetClassicTable");
        requestedMode = 0;
        RequestTable();
    }

    void GetMuflissTable()
    {
        requestedMode = 1;
        RequestTable();
    }

    public void RequestTable()
    {
        QuickMatchRequest(
                            requestedMode,
                            requestedMoneyType,
                            OnGetTable,
                            OnGetTableFail);
        LoadingIndicator.StaticInstance.AddProccess("table", LoadingIndicator.Visibility.HIDDEN);
    }

    void OnGetTable(string table)
    {
        // Quick-match tables are started with false, while private tables below pass true.
        GameTable.RequestGameStart(table, false);
    }

    void OnGetTableFail(string error)
    {
        LoadingIndicator.StaticInstance.RemoveProccess("table");
        Toast.Show("No tables available");
    }

    public static void VipQuickMatchRequest(double bootAmt, System.Action<string> onSuccess, System.Action<string> onFailure)
    {
        // VIP matches always use classic mode, with only the boot amount filled in.
        QuickMatchRequest(0, "Real Money", 0, 0, bootAmt, string.Empty, onSuccess, onFailure);
    }

    public static void QuickMatchRequest(int gameMode, string moneyType, System.Action<string> onSuccess, System.Action<string> onFailure)
    {
        QuickMatchRequest(gameMode, moneyType, 0, 0, 0, string.Empty, onSuccess, onFailure);
    }

    public static void QuickMatchRequest(int gameMode, string moneyType, double maxPot, double maxChaal, double bootAmt, string prevTable, System.Action<string> onSuccess, System.Action<string> onFailure)
    {
        quickMatchCallback = onSuccess;
        quickMatchFailCallback = onFailure;

        // The game mode is sent both as the message's short argument and as a byte inside the
        // request, and bots are always allowed.
        new AwaitedServerMessage<TableResponseMessage>(GameStatics.Components.TeenPattiLobby, (short)gameMode, new TableRequestMessage() { bootAmount = bootAmt, gameMode = (byte)gameMode, playWithBots = true }, OnTableResponse);
    }

    static void OnTableResponse(bool b, string s, TableResponseMessage msg)
    {
        // Cleared first, so a failed response leaves it empty.
        lastRecievedTable = string.Empty;
        // The ?. keeps the log line from throwing when msg is null on failure.
        Debug.Log("Table Res :: " + msg?.tableInstanceId);
        if (b)
        {
            // Appending "" turns the numeric id into a string.
            lastRecievedTable = msg.tableInstanceId + "";
            if (quickMatchCallback != null)
            {
                quickMatchCallback(lastRecievedTable);
            }
        }
        else
        {
            if (quickMatchFailCallback != null)
            {
                // The server's error text is replaced by a fixed message for the caller.
                quickMatchFailCallback("No tables available");
            }
        }

        // Cleared after either outcome, so a late or repeated response calls nothing.
        quickMatchCallback = null;
        quickMatchFailCallback = null;
    }

    public void JoinPrivateTable()
    {
        // Only emptiness is checked; the server decides whether the name exists.
        if (string.IsNullOrEmpty(joinTableNameField.text))
        {
            Toast.Show("Enter the name of table");
            return;
        }

        new AwaitedServerMessage<GetPrivateTableResponse>(
                GameStatics.Components.TeenPattiPrivateTables,
                0,
                new GetPrivateTableRequest()
                {
                    tableName = joinTableNameField.text
                },
                OnGetPrivateTable
            );

        LoadingIndicator.StaticInstance.AddProccess("privTable", LoadingIndicator.Visibility.HIDDEN);
    }

    void OnGetPrivateTable(bool success, string msg, GetPrivateTableResponse res)
    {
        if (success)
        {
            // Both static ids are set to the private table's id before the game starts.
            lastRecievedTable = lastJoinedTable = res.tableIID.ToString();
            GameTable.RequestGameStart(lastRecievedTable, true);
        }
        else
        {
            LoadingIndicator.StaticInstance.RemoveProccess("privTable");
            Toast.Show("Table not found!");
        }
    }

    public void OnBootAmountEntered(string val)
    {
    }

    public void CreatePrivateTable()
    {
        // An empty name, boot amount or game mode each gives the same toast.
        if (string.IsNullOrEmpty(createTableNameField.text) || string.IsNullOrEmpty(bootAmountField.text) || string.IsNullOrEmpty(gameModeField.text))
        {
            Toast.Show("Enter a name for your table");
            return;
        }

        // The boot text goes through int.Parse, which throws on non-numeric input before anything
        // is sent. A mode text starting with 'M' gives variation 1 and anything else gives 0; for
        // example, "Mufliss" gives 1 and "Classic" gives 0.
        new AwaitedServerMessage<CreatePrivateTableResponse>(
                GameStatics.Components.TeenPattiPrivateTables,
                0,
                new CreatePrivateTableRequest()
                {
                    tableName = createTableNameField.text,
                    bootAmount = int.Parse(bootAmountField.text),
                    variationCode = (byte)(gameModeField.text[0].Equals('M')?1:0)
                },
                OnCreatePrivateTable
            );

        LoadingIndicator.StaticInstance.AddProccess("crPrivTable", LoadingIndicator.Visibility.HIDDEN);
    }

    void OnCreatePrivateTable(bool s, string m, CreatePrivateTableResponse res)
    {
        if (s)
        {
            lastRecievedTable = lastJoinedTable = res.tableIID.ToString();
            GameTable.RequestGameStart(lastRecievedTable, true);
        }
        else
        {
            LoadingIndicator.StaticInstance.RemoveProccess("crPrivTable");
            // Shows the server's error text unchanged.
            Toast.Show(m);
        }
    }
}

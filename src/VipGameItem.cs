/*
 * Represents one VIP boot option in a list. Setting bootAmount updates its label, and setting
 * active swaps the locked and unlocked indicators. Clicking an active item starts a VIP quick
 * match at that boot and registers a "vipTable" loading process, which is removed again if no
 * table is found.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class VipGameItem : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Public backing field; writing it directly skips the label update that the property performs.
    /// </summary>
    public double m_bootAmount;
    public double bootAmount
    {
        get { return m_bootAmount; }
        set
        {
            m_bootAmount = value;
            m_bootAmountText.text = Extensions.ToFormattedString(value, true, true);
        }
    }

    public Text m_bootAmountText;

    /// <summary>
    /// Public backing field; writing it directly leaves the indicators unchanged.
    /// </summary>
    public bool m_active;
    public bool active
    {
        get { return m_active; }
        set
        {
            m_active = value;
            m_lockedIndicator.SetActive(!value);
            m_unlockedIndicator.SetActive(value);
        }
    }
    public GameObject m_lockedIndicator;
    public GameObject m_unlockedIndicator;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Reads the property, so the click follows the same flag that drives the indicators.
        if (active)
        {
            TableMenu.VipQuickMatchRequest(bootAmount, OnGetTable, OnGetTableFail);
            LoadingIndicator.StaticInstance.AddProccess("vipTable", LoadingIndicator.Visibility.HIDDEN);
        }
        else
        {
            Toast.Show("Not available!");
        }
    }

    void OnGetTable(string tableName)
    {
        GameTable.RequestGameStart(tableName, false);
    }

    void OnGetTableFail(string error)
    {
        LoadingIndicator.StaticInstance.RemoveProccess("vipTable");
        Toast.Show("Soemthing went wrong");
    }
}

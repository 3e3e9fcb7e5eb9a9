/*
 * Empties every input field in the array each time the private-table form is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class InitializePrivateTable : MonoBehaviour
{
    public InputField[] Firlds;

    private void OnEnable()
    {
        for (int i = 0; i < Firlds.Length; i++)
        {
            Firlds[i].text = string.Empty;
        }
    }
}

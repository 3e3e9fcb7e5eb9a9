/*
 * Clears the old, new and confirm password fields each time the screen is enabled, so no earlier
 * input is left showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChnagePassScreen : MonoBehaviour
{
    public InputField OldPass;
    public InputField NewPass;
    public InputField ConfirmPass;

    private void OnEnable()
    {
        OldPass.text = string.Empty;
        NewPass.text = string.Empty;
        ConfirmPass.text = string.Empty;
    }

    private void Update()
    {
    }
}

/*
 * Binds a UI Toggle on the same GameObject to the Vibration setting, showing the setting on each
 * enable and writing user changes back.
 */
using UnityEngine;
using UnityEngine.UI;

public class VibrationToggle : MonoBehaviour
{

    Toggle toggle;

    void OnEnable()
    {
        // The listener is added only on first enable, so repeated enables don't register it twice.
        if(this.toggle == null)
        {
            this.toggle = GetComponent<Toggle>();
            this.toggle.onValueChanged.AddListener(OnToggle);
        }
        this.toggle.isOn = Vibration.Enabled;
    }

    void OnToggle(bool b)
    {
        Vibration.Set(b);
    }
}

/*
 * Vibrates the device each time this component is enabled, if vibration is on.
 */
using UnityEngine;

public class VibrationObject : MonoBehaviour
{

    void OnEnable()
    {
        Vibration.Vibrate();
    }
}

using System;
using UnityEngine;

/// <summary>
/// Vibration setting saved in PlayerPrefs under "Vibration", as SettingsMenu saves it: 0 enabled, 1
/// disabled; a missing key counts as enabled.
/// </summary>
public class Vibration
{

    public static event Action Changed = delegate { };
    static bool initialized = false;

    static bool _enabled = false;
    public static bool Enabled { get
        {
            // Read lazily once; later reads return the cached value, so outside edits to the key
            // are not seen.
            if(!initialized)
            {
                if(PlayerPrefs.HasKey("Vibration"))
                {
                    _enabled = PlayerPrefs.GetInt("Vibration") == 0;
                }
            else
                {
                    _enabled = true;
                }
                initialized = true;
            }
            return _enabled;
        }
        set
        {
            // Saving and raising Changed only on a real change stops listeners that set the value
            // back from looping.
            if(_enabled != value)
            {
                _enabled = value;
                PlayerPrefs.SetInt("Vibration", _enabled ? 0 : 1);
                // Listeners run after the new value is stored, so reading Enabled inside them
                // gives the new value.
                Changed();
                Debug.Log("Vibration : "+_enabled);
            }
        }
    }
    

    public static void Toggle()
    {
        Set(Enabled == true ? false : true);
    }

    public static void Set(bool _enabled)
    {
        Vibration.Enabled = _enabled;
    }

    public static void Vibrate()
    {
        // Does nothing while disabled, so callers need no check of their own.
        if(!(Vibration.Enabled))
            return;
        Handheld.Vibrate();
    }
}

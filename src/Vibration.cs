using System;
using UnityEngine;

/// <summary>
/// Vibration setting saved in PlayerPrefs under "Vibrr" as 1 or 0; a missing key counts as enabled.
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
                if(PlayerPrefs.HasKey("Vibrr"))
                {
                    _enabled = PlayerPrefs.GetInt("Vibrr") == 1;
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
            // back from looping. Enabled reads the saved value first if nothing has yet.
            if(Enabled != value)
            {
                _enabled = value;
                PlayerPrefs.SetInt("Vibrr", _enabled ? 1 : 0);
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

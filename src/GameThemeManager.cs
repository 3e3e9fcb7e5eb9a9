/*
 * Picks and applies the table's theme. When the boot value reaches the VIP minimum, VIP themes
 * unlock and the saved VIP choice is applied; otherwise they lock and the saved simple choice is
 * applied. The last choice in each group is cached in a field and persisted in PlayerPrefs.
 * Applying a theme records it as the choice for whichever list holds it, then deactivates the old
 * theme before activating the new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameThemeManager : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs keys under which the chosen simple and VIP theme keys are stored.
    /// </summary>
    string simpleThemeKey = "sTh";
    string vipThemeKey = "vTh";
    public string _selectedSimpleTheme;
    public string _selectedVipTheme;
    /// <summary>
    /// Falls back first to the saved preference, then to the default key when nothing was saved.
    /// The default is cached in the field but is not written to PlayerPrefs by the getter.
    /// </summary>
    public string selectedSimpleTheme
    {
        get
        {
            if(string.IsNullOrEmpty(_selectedSimpleTheme))
            {
                _selectedSimpleTheme = PlayerPrefs.GetString(simpleThemeKey);
            }

            if (string.IsNullOrEmpty(_selectedSimpleTheme))
            {
                _selectedSimpleTheme = "s1";
            }

            return _selectedSimpleTheme;
        }

        set
        {
            // Writes to PlayerPrefs only when the key actually changes. Calling Equals on a null
            // value throws a NullReferenceException here.
            if(!value.Equals(_selectedSimpleTheme))
            {
                _selectedSimpleTheme = value;
                PlayerPrefs.SetString(simpleThemeKey, value);
            }
        }
    }
    public string selectedVipTheme
    {
        get
        {
            if (string.IsNullOrEmpty(_selectedVipTheme))
            {
                _selectedVipTheme = PlayerPrefs.GetString(vipThemeKey);
            }

            if (string.IsNullOrEmpty(_selectedVipTheme))
            {
                _selectedVipTheme = "v1";
            }

            return _selectedVipTheme;
        }

        set
        {
            if (!value.Equals(_selectedVipTheme))
            {
                _selectedVipTheme = value;
                PlayerPrefs.SetString(vipThemeKey, value);
            }
        }
    }

    public List<GameTheme> simpleThemes = new List<GameTheme>();
    public List<GameTheme> vipThemes = new List<GameTheme>();
    public GameTable table;
    public GameTheme currentTheme;

    private void OnEnable()
    {
        ApplyPreferredTheme();
        // Reapplies the theme whenever the table's boot value changes, since a change can cross
        // the VIP threshold in either direction.
        table.bootValue.Updated += ApplyPreferredTheme;
    }

    private void OnDisable()
    {
        table.bootValue.Updated -= ApplyPreferredTheme;
    }

    public void ApplyPreferredTheme()
    {
        // A VIP minimum of 0 keeps VIP themes locked. For example, with a minimum of 1000, a boot
        // of 500 locks VIP and applies the simple choice, while a boot of 1000 unlocks VIP and
        // applies the VIP choice.
        if(VipGamesMenu.minVipBoot == 0 || VipGamesMenu.minVipBoot > table.bootValue.Value)
        {
            // close vip
            foreach (GameTheme vipTheme in vipThemes)
            {
                vipTheme.available.Value = false;
            }

            ApplyTheme(selectedSimpleTheme);
        }
        else
        {
            foreach (GameTheme vipTheme in vipThemes)
            {
                vipTheme.available.Value = true;
            }

            ApplyTheme(selectedVipTheme);
        }
    }

    public void ApplyTheme(string key)
    {
        // Searches simple themes first, then VIP themes. An unknown key falls back to the first
        // simple theme.
        GameTheme theme = simpleThemes.Find(t => t.key.Equals(key));
        if(theme == null)
        {
            theme = vipThemes.Find(t => t.key.Equals(key));
        }

        if (theme == null)
        {
            theme = simpleThemes[0];
        }

        if (theme == null)
        {
            return;
        }

        ApplyTheme(theme);
    }

    public void ApplyTheme(GameTheme theme)
    {
        // Records the key in the selection that matches the theme's list, so a VIP pick is
        // remembered separately from a simple one.
        if (vipThemes.Contains(theme))
        {
            selectedVipTheme = theme.key;
        }
        if (simpleThemes.Contains(theme))
        {
            selectedSimpleTheme = theme.key;
        }

        // On the first apply nothing is known to be active, so every theme in both lists is
        // switched off. After that, only the previous theme needs deactivating.
        if (currentTheme == null)
        {
            foreach (GameTheme simpleTheme in simpleThemes)
            {
                simpleTheme.Deactivate();
            }
            foreach (GameTheme vipTheme in vipThemes)
            {
                vipTheme.Deactivate();
            }
        }
        else
        {
            currentTheme.Deactivate();
        }

        theme.Activate();

        // Kept so the next call only has to deactivate this one theme.
        currentTheme = theme;
    }
}

/*
 * Shows a lock over a theme button while its theme is unavailable. On click, it either shows a
 * toast or asks the manager to apply that theme.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GameThemeButton : MonoBehaviour, IPointerClickHandler
{
    public GameThemeManager themeManager;
    public GameTheme theme;
    public GameObject lockedIndicator;

    private void OnEnable()
    {
        // Syncs the lock with the current value right away instead of waiting for the next Updated
        // event.
        OnThemeAvailable();
        theme.available.Updated += OnThemeAvailable;
    }

    private void OnDisable()
    {
        theme.available.Updated -= OnThemeAvailable;
    }

    void OnThemeAvailable()
    {
        lockedIndicator.SetActive(!theme.available.Value);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Reads the lock object's state rather than the flag, so the click follows what the player
        // actually sees.
        if (lockedIndicator.activeSelf)
        {
            // Notify
            Toast.Show("Not Available");
        }
        else
        {
            themeManager.ApplyTheme(theme);
        }
    }
}

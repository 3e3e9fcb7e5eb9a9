/*
 * A theme is a named group of scene objects that are switched on or off together. GameThemeManager
 * deactivates the current theme before activating the next one, and GameThemeButton watches the
 * available flag to show or hide its lock.
 */
using UnityEngine;

public class GameTheme : MonoBehaviour
{
    public string key;
    public GameObjectsCollection[] gameObjectCollections;

    /// <summary>
    /// Starts true. GameThemeManager sets it to false for every VIP theme while the table's boot is
    /// below the VIP minimum.
    /// </summary>
    public ObservableBool available = new ObservableBool(true);

    public void Activate()
    {
        foreach (GameObjectsCollection collection in gameObjectCollections)
        {
            foreach (GameObject item in collection.objects)
            {
                // Checking activeSelf first skips SetActive calls on objects that are already in
                // the wanted state.
                if (!item.activeSelf)
                {
                    item.SetActive(true);
                }
            }
        }
    }

    public void Deactivate()
    {
        foreach (GameObjectsCollection collection in gameObjectCollections)
        {
            foreach (GameObject item in collection.objects)
            {
                if (item.activeSelf)
                {
                    item.SetActive(false);
                }
            }
        }
    }
}

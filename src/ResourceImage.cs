/*
 * Loads its Image sprite from Resources while enabled and unloads it when disabled, freeing
 * memory.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ResourceImage : MonoBehaviour
{
    public string path;
    bool loaded;

    void OnEnable()
    {
        if (!loaded)
        {
            // A path that matches no Sprite leaves the image blank.
            GetComponent<Image>().sprite = Resources.Load<Sprite>(path);
            loaded = true;
        }
    }

    void OnDisable()
    {
        // The loaded flag keeps each unload paired with exactly one earlier load.
        if (loaded)
        {
            Resources.UnloadAsset(GetComponent<Image>().sprite);
            GetComponent<Image>().sprite = null;
            loaded = false;
        }
    }
}

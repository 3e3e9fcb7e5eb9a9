/*
 * An asset holding an ordered list of sprites (e.g. the avatars), picked by index.
 */
using UnityEngine;

public class SpriteCollection : ScriptableObject
{
    public Sprite[] sprites = new Sprite[0];

    /// <summary>
    /// The sprite at index, or null when the index is outside the list.
    /// </summary>
    public Sprite GetSpriteByIndex(int index)
    {
        if (index < 0 || index >= sprites.Length)
        {
            return null;
        }
        return sprites[index];
    }

    /// <summary>
    /// Takes the index as text, such as an avatar id; text that is not a number selects index 0.
    /// </summary>
    public Sprite GetSpriteByIndex(string index)
    {
        int.TryParse(index, out int i);
        return GetSpriteByIndex(i);
    }
}

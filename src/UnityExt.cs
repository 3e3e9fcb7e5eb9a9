using UnityEngine.UI;

public static class UnityExt
{
    #region Text

    /// <summary>
    /// All items of array will have text property set
    /// </summary>
    public static void SetTextArray(ref Text[] textArray, string text)
    {
        // A null entry throws.
        for (int i = 0; i < textArray.Length; i++)
        {
            textArray[i].text = text;
        }
    }
    #endregion
}

/*
 * A progress bar drawn by an Image's fill: fillAmount goes from 0 (empty) to 1 (full).
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarBase : MonoBehaviour
{
    public Image image;

    public float fillAmount
    {
        get
        {
            return image.fillAmount;
        }

        set
        {
            image.fillAmount = Mathf.Clamp01(value);
        }
    }
}

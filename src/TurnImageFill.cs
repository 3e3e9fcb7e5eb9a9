/*
 * Each time the image is enabled, a coroutine lerps its fill amount from startVal toward endVal
 * across the table's turnTime, one step per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class TurnImageFill : MonoBehaviour
{
    public GameTable table;
    public Image img;

    public float startVal = 1.0f;
    public float endVal = 1.0f;

    void OnEnable()
    {
        StartCoroutine(Animate());
    }
    void OnDisable()
    {

    }

    IEnumerator Animate()
    {
        float t = 0;
        while (t < table.turnTime)
        {
            // For example, with a turnTime of 10 and t at 5, the fill is halfway between startVal
            // and endVal.
            img.fillAmount = Mathf.Lerp(startVal, endVal, t / table.turnTime);
            yield return null;
            t += Time.deltaTime;
        }
    }
}

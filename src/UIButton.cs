/*
 * A clickable element that raises Clicked when clicked while enabled. Disabling it disables the
 * component, so it no longer takes clicks.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIButton : MonoBehaviour, IPointerClickHandler
{
    public event Action Clicked;

    public void SetEnabled()
    {
        enabled = true;
    }

    public void SetDisabled()
    {
        enabled = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (enabled && Clicked != null)
        {
            Clicked();
        }
    }
}

/*
 * A screen panel opened and closed by code or buttons; Activated is raised each time it opens.
 */
using System;
using UnityEngine;

public class Panel : MonoBehaviour
{
    public event Action Activated;

    public void Activate()
    {
        gameObject.SetActive(true);
        if (Activated != null)
        {
            Activated();
        }
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }
}

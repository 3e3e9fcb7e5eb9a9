/*
 * Shows a short message on the current screen for a couple of seconds. One Toast sits on an
 * always-active object in each scene; Toast.Show reaches the one in the loaded scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Toast : MonoBehaviour
{
    static Toast instance;

    public GameObject view;
    public Text text;

    float remaining;

    void Awake()
    {
        instance = this;
        view.SetActive(false);
    }

    void Update()
    {
        if (remaining > 0)
        {
            remaining -= Time.deltaTime;
            if (remaining <= 0)
            {
                view.SetActive(false);
            }
        }
    }

    public static void Show(string message)
    {
        if (instance == null)
        {
            instance = FindObjectOfType<Toast>();
        }
        if (instance == null)
        {
            Debug.Log("Toast: " + message);
            return;
        }
        instance.text.text = message;
        instance.view.SetActive(true);
        instance.remaining = 2f;
    }
}

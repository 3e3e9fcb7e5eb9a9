/*
 * A switch with several states, each shown by its own object (only the current one is active). A
 * click advances to the next state and tells the extension, which may also set the state itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StateSwitch : MonoBehaviour, IPointerClickHandler
{
    public GameObject[] stateObjects = new GameObject[0];
    public int state;
    public StateSwitchExtBase extension;

    void OnEnable()
    {
        SetState(state);
        if (extension != null)
        {
            extension.stateSwitch = this;
            extension.Init();
        }
    }

    void OnDisable()
    {
        if (extension != null)
        {
            extension.Shut();
        }
    }

    public void SetState(int newState)
    {
        state = newState;
        for (int i = 0; i < stateObjects.Length; i++)
        {
            stateObjects[i].SetActive(i == state);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SetState((state + 1) % stateObjects.Length);
        if (extension != null)
        {
            extension.PostStateChange(state);
        }
    }
}

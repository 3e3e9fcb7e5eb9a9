/*
 * Shows an object and a number while the table's restart countdown is above zero, and hides the
 * object at zero. Init subscribes only once and only in play mode, and OnDestroy removes that
 * subscription.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestartsInHandler : MonoBehaviour, IInit {
    public GameTable table;
    public IObservableVariable<int> variable;
    public GameObject onValueObject;
    public Text textComp;
    private bool init = false;
    public void Init() {
        if (init || !Application.isPlaying) {
            return;
        }
        init = true;
        variable = table.restartsIn;
        UpdateObjects();
        variable.Updated += UpdateObjects;
    }

    private void OnDestroy() {
        if (init && variable != null) {
            variable.Updated -= UpdateObjects;
        }
    }

    public virtual void UpdateObjects() {
        onValueObject.SetActive(variable.Value > 0);
        textComp.text = variable.Value.ToString();
    }
}

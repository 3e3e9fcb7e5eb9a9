/*
 * Hands this object's transform to the table as the pot target for flying chips each time it is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PotTransform : MonoBehaviour {
    public GameTable table;
    private void OnEnable() {
        table.potTransform = transform;
    }
}

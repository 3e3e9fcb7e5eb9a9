/*
 * Mirrors this component's enabled state onto a list of GameObjects, also in the editor: enabling
 * activates them and disabling deactivates them, or the reverse when invert is set. Null entries
 * are skipped.
 */
using UnityEngine;

/// <summary>
/// Turn on/off linked objects when enabled/disabled
/// </summary>
[ExecuteInEditMode]
public class LinkedObjects : MonoBehaviour {

    public GameObject[] linkedObjects = new GameObject[0];
    public bool invert;

    void OnEnable()
    {
        for(int i=0; i<this.linkedObjects.Length; i++)
        {
            if(this.linkedObjects[i] != null)
                this.linkedObjects[i].SetActive( this.invert == false );
        }
    }

    void OnDisable()
    {
        for(int i=0; i<this.linkedObjects.Length; i++)
        {
            if(this.linkedObjects[i] != null)
                this.linkedObjects[i].SetActive( this.invert == true );
        }
    }

}

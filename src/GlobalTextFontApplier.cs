/*
 * Once each time execute is ticked, also in the editor, sets every Text below parent to
 * targetFont, then unticks execute.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class GlobalTextFontApplier : MonoBehaviour {

    public Transform parent;
    public Font targetFont;
    public bool execute;

    void Update()
    {
        if(this.execute)
        {
            this.execute = false;
            ComponentsInChildren<Text> comp = new ComponentsInChildren<Text>(parent);
            for(int i=0;i<comp.comps.Count;i++)
            {
                comp.comps[i].font = targetFont;
            }
        }
    }
}

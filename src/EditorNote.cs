/*
 * A component that holds an editable text note in the Inspector.
 */
using UnityEngine;

public class EditorNote : MonoBehaviour
{
    public string note = "Please note:\n";
}

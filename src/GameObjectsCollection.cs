/*
 * Component holding a public, serialized GameObject array and nothing else.
 */
using UnityEngine;

public class GameObjectsCollection : MonoBehaviour {

    public GameObject[] objects;

}

/*
 * Supplies a shared MonoBehaviour, made on demand on a new GameObject named CommonMono, that plain
 * classes run coroutines on.
 */
using UnityEngine;

/// <summary>
/// This class is used for many purposes such a
/// 1) managing co-routine
/// </summary>
public class CommonMono : MonoBehaviour
{

    private static CommonMono _instance;
    public static CommonMono instance
    {
        get
        {
            // Unity's null check is also true for a destroyed component, so a destroyed instance
            // is replaced, as is an inactive one below, since an inactive object can't start
            // coroutines.
            if (_instance == null)
            {
                _instance = InstantiateNewObject();
            }
            else if (_instance.gameObject.activeSelf == false)
            {
                _instance = InstantiateNewObject();
            }
            return _instance;
        }
    }

    static CommonMono InstantiateNewObject()
    {
        GameObject env = new GameObject();
        env.name = "CommonMono";
        env.AddComponent<CommonMono>();
        return env.GetComponent<CommonMono>();
    }
}

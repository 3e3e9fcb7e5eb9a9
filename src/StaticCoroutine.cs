/*
 * Runs coroutines from static code by hosting them on one hidden helper object that is created on
 * first use and kept across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StaticCoroutine : MonoBehaviour
{
    static StaticCoroutine instance;

    static StaticCoroutine Instance {
        get {
            // Unity's null check is also true after the helper has been destroyed, so a new one is
            // created then.
            if (instance == null) {
                instance = new GameObject("StaticCoroutineHelper").AddComponent<StaticCoroutine>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public static Coroutine Start(IEnumerator coroutine)
    {
        return Instance.StartCoroutine(coroutine);
    }

    public static void Stop(Coroutine cr)
    {
        // cr must come from Start, because only the helper that started a coroutine can stop it.
        Instance.StopCoroutine(cr);
    }
}

/*
 * Starts an asynchronous scene load by name and logs the scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneProcess
{
    AsyncOperation op;

    public LoadSceneProcess(string sceneName)
    {
        Debug.Log("LoadSceneProcess: " + sceneName);
        op = SceneManager.LoadSceneAsync(sceneName);
    }
}

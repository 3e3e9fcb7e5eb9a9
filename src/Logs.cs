/*
 * Log entry points: Logs.Add.Info writes an info line to the engine log.
 */
using UnityEngine;

public static class Logs
{
    public static class Add
    {
        public static void Info(string text)
        {
            Debug.Log(text);
        }
    }
}

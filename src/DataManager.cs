/*
 * Keeps a player record with version, best score and fields u and p, and writes it as JSON to a
 * file under persistentDataPath. Awake points the static record at the Inspector-edited instance,
 * sets the path and loads any saved file. So save and load work only after Awake has run.
 */
using System;
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class DataManager : MonoBehaviour
{
    private static DataManager instance;

    private static String fileLocation;

    public static PersistedData persistentData = new PersistedData();
    public PersistedData data = new PersistedData();

    void saveIns()
    {
        save();
    }

    void Awake()
    {
        instance = this;
        
        // Until a file loads, the static record and the Inspector field are the same object.
        persistentData = data;
        fileLocation = Application.persistentDataPath + "/screenshot.png";
        load();

        MonoBehaviour.print(fileLocation);
    }

    public static void save()
    {
        File.WriteAllText(fileLocation, JsonUtility.ToJson(persistentData));
    }

    public static void load()
    {
        if (File.Exists(fileLocation))
        {
            PersistedData loaded = null;
            try
            {
                // Malformed JSON raises ArgumentException, which is caught so that the current
                // data stays in place.
                loaded = JsonUtility.FromJson<PersistedData>(File.ReadAllText(fileLocation));
            }
            catch (ArgumentException)
            {
            }
            if (loaded == null)
            {
                return;
            }
            persistentData = loaded;
            
            // Both references are replaced, so the Inspector field shows the loaded values.
            instance.data = persistentData;
        }

    }
}

[Serializable]
public class PersistedData
{
    public String gameVersion;
    public int bestScore;
    public String u;
    public String p;
}

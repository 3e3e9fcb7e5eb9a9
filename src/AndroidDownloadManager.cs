/*
 * Downloads files into Application.persistentDataPath with the engine's web request and opens them
 * with Application.OpenURL. Each download gets an id; its status text reads RUNNING, then SUCCESS or
 * FAILED with the error.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public static class AndroidDownloadManager
{
    class Download
    {
        public UnityWebRequest request;
        public string path;
        public string status = "RUNNING";
    }

    static long lastId = 0;
    static Dictionary<long, Download> downloads = new Dictionary<long, Download>();

    public static long StartDownload(string url, string fileName)
    {
        Download download = new Download();
        download.path = Path.Combine(Application.persistentDataPath, fileName);
        download.request = UnityWebRequest.Get(url);
        download.request.SendWebRequest();
        lastId++;
        downloads[lastId] = download;
        return lastId;
    }

    /// <summary>
    /// Checks the download; when its request has finished, the file is written and the status
    /// becomes SUCCESS, or FAILED with the error.
    /// </summary>
    public static string GetStatus(long id)
    {
        if (!downloads.TryGetValue(id, out Download download))
        {
            return "FAILED: unknown download";
        }
        if (download.status == "RUNNING" && download.request.isDone)
        {
            if (download.request.isNetworkError || download.request.isHttpError)
            {
                download.status = "FAILED: " + download.request.error;
            }
            else
            {
                File.WriteAllBytes(download.path, download.request.downloadHandler.data);
                download.status = "SUCCESS";
            }
            download.request.Dispose();
        }
        return download.status;
    }

    public static void OpenFile(long id)
    {
        if (downloads.TryGetValue(id, out Download download) && download.status == "SUCCESS")
        {
            Application.OpenURL("file://" + download.path);
        }
    }
}

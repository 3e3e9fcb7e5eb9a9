// Runs the engine stand-in for the start and the tests: the servers on this machine, the two
// scenes, the frame loop in real time, and the commands a user or the server's operator gives.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    public const string PhotonAddress = "127.0.0.1:5055";

    public static PhotonServerStandIn photon;
    public static SmartFoxServerStandIn smartFox;
    public static WebServerStandIn web;
    public static TextWriter output = Console.Out;

    static readonly Stopwatch clock = Stopwatch.StartNew();
    static double lastFrame;

    /// <summary>
    /// Starts the stand-ins, registers the scenes and loads the lobby, as Unity loads the first
    /// scene; after the first frame the application has focus.
    /// </summary>
    public static void Start()
    {
        string data = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Path.GetTempPath(), "teenpatti-data");
        Application.persistentDataPath = data;
        string files = Path.Combine(data, "web");
        Directory.CreateDirectory(files);

        photon = PhotonServerStandIn.Start(PhotonAddress);
        smartFox = SmartFoxServerStandIn.Start(SFS.host, SFS.port);
        web = WebServerStandIn.Start(WebServices.baseUrl, files, WebServices.passEncrypt);

        LobbyScene.connection = null;
        SceneManager.RegisterScene(GameInfo.lobbyScene, LobbyScene.Build);
        SceneManager.RegisterScene(GameInfo.gameScene, GameScene.Build);
        SceneManager.LoadScene(GameInfo.lobbyScene);
        clock.Restart();
        lastFrame = 0;
        Engine.Step(0f);
        Engine.SendMessageToAll("OnApplicationFocus", true);
    }

    public static void Stop()
    {
        photon?.Stop();
        smartFox?.Stop();
        // The one SmartFox client outlives the start: let it see the lost connection now, as its
        // helper would next frame, so a later start does not find it connected.
        SFS.sfs.ProcessEvents();
        web?.Stop();
        Engine.Reset();
    }

    /// <summary>
    /// One frame of real time, at about 60 frames a second; like Unity's maximumDeltaTime, a frame
    /// counts a third of a second at most.
    /// </summary>
    public static void Frame()
    {
        double now = clock.Elapsed.TotalSeconds;
        double wait = lastFrame + 1.0 / 60 - now;
        if (wait > 0)
        {
            Thread.Sleep(TimeSpan.FromSeconds(wait));
            now = clock.Elapsed.TotalSeconds;
        }
        Engine.Step((float)Math.Min(now - lastFrame, 1.0 / 3));
        lastFrame = now;
    }

    public static void Wait(double seconds)
    {
        double end = clock.Elapsed.TotalSeconds + seconds;
        while (clock.Elapsed.TotalSeconds < end)
        {
            Frame();
        }
    }

    /// <summary>
    /// Runs one command; false once the host is to exit.
    /// </summary>
    public static bool Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        output.WriteLine("> " + line.Trim());
        switch (words[0])
        {
            case "click":
                if (!Engine.Click(Rest(line, 1)))
                {
                    output.WriteLine("nothing to click at " + Rest(line, 1));
                }
                break;
            case "type":
                if (words.Length < 2 || !Engine.Type(words[1], Rest(line, 2)))
                {
                    output.WriteLine("no input field at " + (words.Length > 1 ? words[1] : ""));
                }
                break;
            case "wait":
                Wait(double.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                output.Write(Engine.Show());
                break;
            case "focus":
                Engine.SendMessageToAll("OnApplicationFocus", true);
                break;
            case "quit":
                Engine.SendMessageToAll("OnApplicationQuit");
                Stop();
                return false;
            case "photon":
                Photon(words);
                break;
            case "ads":
                AdsStandIn.Interrupt = words[1] == "interrupt";
                AdsStandIn.FailToLoad = words[1] == "fail";
                break;
            case "web":
                if (words[1] == "version")
                {
                    web.AppVersion = int.Parse(words[2]);
                }
                else
                {
                    web.Refuse = words[1] == "down";
                }
                break;
            case "sfs":
                if (words.Length > 1 && words[1] == "notify")
                {
                    smartFox.Notify(Rest(line, 2));
                }
                break;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
        return true;
    }

    static void Photon(string[] words)
    {
        if (words[1] == "down")
        {
            photon.Down();
            return;
        }
        if (words[1] == "up")
        {
            photon.Up();
            return;
        }
        var parameters = new Dictionary<byte, object>();
        for (int i = 4; i < words.Length; i++)
        {
            string[] keyValue = words[i].Split('=', 2);
            string[] typeValue = keyValue[1].Split(':', 2);
            parameters[byte.Parse(keyValue[0])] = Value(typeValue[0], typeValue.Length > 1 ? typeValue[1] : "");
        }
        photon.Push(byte.Parse(words[1]), short.Parse(words[2]), byte.Parse(words[3]), parameters);
    }

    /// <summary>
    /// A typed value of the operator's `photon` command: TYPE:VALUE, arrays comma-separated.
    /// </summary>
    public static object Value(string type, string text)
    {
        CultureInfo c = CultureInfo.InvariantCulture;
        string[] items = text.Length == 0 ? new string[0] : text.Split(',');
        switch (type)
        {
            case "bool": return bool.Parse(text);
            case "byte": return byte.Parse(text, c);
            case "short": return short.Parse(text, c);
            case "int": return int.Parse(text, c);
            case "long": return long.Parse(text, c);
            case "double": return double.Parse(text, c);
            case "string": return text.Replace("_", " ");
            case "byte[]": return Array.ConvertAll(items, s => byte.Parse(s, c));
            case "int[]": return Array.ConvertAll(items, s => int.Parse(s, c));
            case "double[]": return Array.ConvertAll(items, s => double.Parse(s, c));
            case "bool[]": return Array.ConvertAll(items, bool.Parse);
            case "string[]": return Array.ConvertAll(items, s => s.Replace("_", " "));
        }
        throw new ArgumentException("unknown type " + type);
    }

    static string Rest(string line, int skip)
    {
        string[] parts = line.Trim().Split(' ', skip + 1, StringSplitOptions.RemoveEmptyEntries);
        return parts.Length > skip ? parts[skip] : "";
    }
}

using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// Runs the start as a user would: the host's servers, scenes and commands, with its own data
/// folder; each command's output is returned.
/// </summary>
public abstract class StartTest : IDisposable
{
    readonly StringWriter output = new StringWriter();

    protected StartTest()
    {
        string data = Path.Combine(Path.GetTempPath(), "teenpatti-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
        // A free port for the web stand-in, so test runs in other processes don't collide.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        WebServices.baseUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        Host.output = output;
        Host.Start();
    }

    protected string Run(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string command in commands)
        {
            Host.Execute(command);
        }
        return output.ToString().Substring(start);
    }

    /// <summary>
    /// Quits and starts again in the same data folder, as a user reopening the app.
    /// </summary>
    protected void Restart()
    {
        Host.Execute("quit");
        Host.Start();
    }

    public void Dispose()
    {
        Host.Execute("quit");
    }
}

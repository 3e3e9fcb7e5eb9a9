using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the start as a user would: the host's servers, scenes and commands, with its own data
/// folder; each command's output is returned. Besides the host's commands, `step SECONDS` steps
/// engine time in frames of 1/60 s, for what only the stand-ins in this process answer, and `until
/// TEXT` runs frames of real time until the UI shows TEXT, for a reply from another thread.
/// </summary>
public abstract class StartTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly string data;

    protected StartTest()
    {
        data = Path.Combine(Path.GetTempPath(), "teenpatti-test-" + Guid.NewGuid().ToString("N"));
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
            if (command.StartsWith("step "))
            {
                Engine.Run(float.Parse(command.Substring(5), CultureInfo.InvariantCulture));
            }
            else if (command.StartsWith("until "))
            {
                RunUntil(() => Engine.Show().Contains(command.Substring(6)));
            }
            else
            {
                Host.Execute(command);
            }
        }
        return output.ToString().Substring(start);
    }

    /// <summary>
    /// Runs frames of real time until done; at the cap, fails with what the UI shows.
    /// </summary>
    public static void RunUntil(Func<bool> done, double seconds = 10)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(watch.Elapsed.TotalSeconds < seconds, "Still waiting after " + seconds + " s; shown:\n" + Engine.Show());
            Host.Frame();
        }
    }

    /// <summary>
    /// Signs up a new user through the login screen's form and its email code, which logs them in;
    /// returns the lobby as shown.
    /// </summary>
    protected string SignUp(string name = "alice")
    {
        return Run("step 0.5", "type NewUsernameInput " + name, "type EmailInput " + name + "@example.com",
            "type NewPasswordInput secret1", "type ConfirmPasswordInput secret1", "click AgreeTermsToggle",
            "click SignupButton", "step 0.3", "type VerifyCodeInput 123456", "click VerifyEmailButton", "step 0.5", "show");
    }

    /// <summary>
    /// Logs in through the older SmartFox form, which asks the web stand-in to encrypt the
    /// password; returns what is shown once the lobby shows the name, or the expected text.
    /// </summary>
    protected string SfsLogin(string name = "bob", string expected = null)
    {
        return Run("step 0.5", "type SfsUsernameInput " + name, "type SfsPasswordInput pw1", "click SfsLoginButton",
            "until " + (expected ?? "UsernameText \"" + name + "\""), "show");
    }

    /// <summary>
    /// What the commands printed, followed by what went to standard output meanwhile (the
    /// servers, the device, Debug.Log).
    /// </summary>
    protected string Logged(params string[] commands)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            return Run(commands) + log;
        }
        finally
        {
            Console.SetOut(console);
        }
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
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
        Application.persistentDataPath = null;
        Directory.Delete(data, true);
    }
}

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
    /// Signs up a new user through the login screen's form and its email code, which logs them in;
    /// returns the lobby as shown.
    /// </summary>
    protected string SignUp(string name = "alice")
    {
        return Run("wait 0.5", "type NewUsernameInput " + name, "type EmailInput " + name + "@example.com",
            "type NewPasswordInput secret1", "type ConfirmPasswordInput secret1", "click AgreeTermsToggle",
            "click SignupButton", "wait 0.3", "type VerifyCodeInput 123456", "click VerifyEmailButton", "wait 0.5", "show");
    }

    /// <summary>
    /// Logs in through the older SmartFox form; returns the lobby as shown. The first web request
    /// of a run can take most of a second.
    /// </summary>
    protected string SfsLogin(string name = "bob")
    {
        return Run("wait 0.5", "type SfsUsernameInput " + name, "type SfsPasswordInput pw1", "click SfsLoginButton", "wait 1", "show");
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
    }
}

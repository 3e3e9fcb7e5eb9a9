// Stands in for the game's web services: a real HTTP server on loopback answering the version check
// and the password encryption, and serving files (downloads, images, the ip lookup) from a folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class WebServerStandIn
{
    // Setting: a delay before the encryption reply.
    public float EncryptDelaySeconds = 0;

    /// <summary>
    /// The version getversion answers, 1 until set. Kept in the files folder, as the refusal is,
    /// so that it holds for a later start with the same data, as a real server outlasts the app.
    /// </summary>
    public int AppVersion
    {
        get { return File.Exists(Setting("version")) ? int.Parse(File.ReadAllText(Setting("version"))) : 1; }
        set { File.WriteAllText(Setting("version"), value.ToString()); }
    }

    /// <summary>
    /// Whether every request is refused: the server stops listening, so connections are refused.
    /// </summary>
    public bool Refuse
    {
        get { return File.Exists(Setting("down")); }
        set
        {
            if (value == Refuse)
            {
                return;
            }
            if (value)
            {
                File.WriteAllText(Setting("down"), "");
                listener.Stop();
                thread.Join();
            }
            else
            {
                File.Delete(Setting("down"));
                Listen();
            }
        }
    }

    readonly HttpListener listener = new HttpListener();
    readonly string filesFolder;
    readonly string passEncryptPath;
    Thread thread;

    WebServerStandIn(string prefix, string filesFolder, string passEncryptPath)
    {
        listener.Prefixes.Add(prefix);
        this.filesFolder = filesFolder;
        this.passEncryptPath = passEncryptPath.Trim('/');
    }

    string Setting(string name)
    {
        return Path.Combine(filesFolder, name);
    }

    // prefix like "http://127.0.0.1:8080/"; passEncryptPath is the encryption endpoint's path.
    public static WebServerStandIn Start(string prefix, string filesFolder, string passEncryptPath = "passencrypt")
    {
        WebServerStandIn server = new WebServerStandIn(prefix, filesFolder, passEncryptPath);
        if (!server.Refuse)
        {
            server.Listen();
        }
        Console.WriteLine("[web] server started at " + prefix + (server.Refuse ? ", refusing requests" : ""));
        return server;
    }

    void Listen()
    {
        listener.Start();
        thread = new Thread(Run) { IsBackground = true, Name = "WebServerStandIn" };
        thread.Start();
    }

    public void Stop()
    {
        listener.Close();
        thread?.Join();
        Console.WriteLine("[web] server stopped");
    }

    void Run()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return; // stopped or closed
            }
            Task.Run(() => Serve(context));
        }
    }

    void Serve(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath.Trim('/');
        Console.WriteLine("[web] " + request.HttpMethod + " /" + path);
        int status = 200;
        byte[] body;
        if (path == "getversion")
        {
            body = Encoding.UTF8.GetBytes("{\"app_version\": " + AppVersion + "}");
        }
        else if (path == passEncryptPath)
        {
            string password;
            ReadForm(request).TryGetValue("password", out password);
            Thread.Sleep(TimeSpan.FromSeconds(EncryptDelaySeconds));
            body = string.IsNullOrEmpty(password)
                ? new byte[0]
                : Encoding.UTF8.GetBytes("{\"pass_encript\": \"" + Sha256Hex(password) + "\"}");
        }
        else
        {
            string file = Path.Combine(filesFolder, Uri.UnescapeDataString(path));
            if (path.Length > 0 && File.Exists(file))
            {
                body = File.ReadAllBytes(file);
            }
            else
            {
                status = 404;
                body = Encoding.UTF8.GetBytes("Not found: /" + path);
            }
        }
        try
        {
            context.Response.StatusCode = status;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
        catch (Exception)
        {
            // The server was stopped or the client went away while the reply was pending.
        }
    }

    // Fields from the query string and from a urlencoded form body.
    static Dictionary<string, string> ReadForm(HttpListenerRequest request)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        AddUrlEncoded(fields, request.Url.Query.TrimStart('?'));
        if (!request.HasEntityBody)
        {
            return fields;
        }
        string body;
        using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
        {
            body = reader.ReadToEnd();
        }
        AddUrlEncoded(fields, body);
        return fields;
    }

    static void AddUrlEncoded(Dictionary<string, string> fields, string text)
    {
        foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = eq < 0 ? pair : pair.Substring(0, eq);
            string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
            fields[WebUtility.UrlDecode(key)] = WebUtility.UrlDecode(value);
        }
    }

    static string Sha256Hex(string text)
    {
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(text));
        return Convert.ToHexString(hash).ToLowerInvariant();
    }
}

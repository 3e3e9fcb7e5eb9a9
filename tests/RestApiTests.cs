using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The web helpers against the web stand-in, the saved data, resource images, scene loads.
public class RestApiTests : IDisposable
{
    // A 3x2 PNG.
    static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR4nGP4z8AAQQxwFgBB0gX7h/C5SAAAAABJRU5ErkJggg==");

    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own empty folder, removed
    /// again in Dispose.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory("web").FullName;
    /// <summary>
    /// Read before the constructor overwrites these values, so Dispose can restore them for tests
    /// that run later.
    /// </summary>
    readonly string oldUrl = WebServices.baseUrl;
    readonly string oldDataPath = Application.persistentDataPath;
    /// <summary>
    /// Kept so Dispose can stop it and a test can change how it replies, as with
    /// EncryptDelaySeconds.
    /// </summary>
    readonly WebServerStandIn web;

    public RestApiTests()
    {
        Engine.Reset();
        // A free port, so runs elsewhere on this machine do not collide.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        WebServices.baseUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        web = WebServerStandIn.Start(WebServices.baseUrl, folder, WebServices.passEncrypt);
        File.WriteAllText(Path.Combine(folder, "hello.txt"), "hello");
        File.WriteAllBytes(Path.Combine(folder, "face.png"), Png);
        // DataManager saves and loads under this path, so its file ends up in the temporary folder
        // too.
        Application.persistentDataPath = folder;
    }

    public void Dispose()
    {
        web.Stop();
        WebServices.baseUrl = oldUrl;
        Application.persistentDataPath = oldDataPath;
        Directory.Delete(folder, true);
    }

    /// <summary>
    /// The encrypt path reads one field, password, and this builds a form holding only that field.
    /// </summary>
    static WWWForm Form(string password)
    {
        WWWForm form = new WWWForm();
        form.AddField("password", password);
        return form;
    }

    [Fact]
    public void GetPostAndTypedPostReturnTheReplies()
    {
        string got = null, posted = null;
        RestAPI.EncryptedPassword.ReponseFormat typed = null;
        // The three requests run at the same time, and RunUntil pumps frames until every callback
        // has set its variable, or fails after 10 seconds and prints the UI.
        new RestAPI.Get(WebServices.baseUrl + "hello.txt", s => got = s);
        new RestAPI.Post(WebServices.baseUrl + WebServices.passEncrypt, Form("abc"), s => posted = s);
        new RestAPI.Post<RestAPI.EncryptedPassword.ReponseFormat>(WebServices.baseUrl + WebServices.passEncrypt, Form("abc"), r => typed = r);
        StartTest.RunUntil(() => got != null && posted != null && typed != null);

        Assert.Equal("hello", got);
        // The untyped Post passes the raw reply body, so the test only checks that the digest
        // appears in it; the typed Post parses the body into pass_encript.
        Assert.Contains(Crypton.ComputeSha256Hash("abc"), posted);
        Assert.Equal(Crypton.ComputeSha256Hash("abc"), typed.pass_encript);
    }

    [Theory]
    [InlineData("get")]
    [InlineData("post")]
    [InlineData("typed")]
    [InlineData("encrypted")]
    public void AMissingPageReachesOnlyTheFailureCallback(string kind)
    {
        string url = WebServices.baseUrl + "missing";
        string error = null;
        bool success = false;
        if (kind == "get")
        {
            new RestAPI.Get(url, s => success = true, e => error = e);
        }
        else if (kind == "post")
        {
            new RestAPI.Post(url, Form("abc"), s => success = true, e => error = e);
        }
        else if (kind == "typed")
        {
            new RestAPI.Post<RestAPI.EncryptedPassword.ReponseFormat>(url, Form("abc"), r => success = true, e => error = e);
        }
        else
        {
            new RestAPI.EncryptedPassword(url, "abc", s => success = true, e => error = e);
        }
        // Only the error is awaited; success is checked afterwards, so a success call would still
        // fail the test.
        StartTest.RunUntil(() => error != null);

        // The failure callback receives the status line as text, not a numeric code.
        Assert.Equal("HTTP/1.1 404 Not Found", error);
        Assert.False(success);
    }

    [Fact]
    public void EncryptedPasswordGivesTheDigestAndNoLaterTimeout()
    {
        string pass = null, error = null;
        new RestAPI.EncryptedPassword(WebServices.baseUrl + WebServices.passEncrypt, "secret", s => pass = s, e => error = e);
        StartTest.RunUntil(() => pass != null);
        // Six more seconds of engine time pass the five-second timeout, so a timer still running
        // would set error here.
        Engine.Run(6);

        Assert.Equal(Crypton.ComputeSha256Hash("secret"), pass);
        Assert.Null(error);
    }

    [Fact]
    public void EncryptedPasswordWithoutTheFieldInTheReplyIsAServiceFailure()
    {
        string error = null;
        bool success = false;
        // With an empty password the reply has no pass_encript field; the test expects the failure
        // callback, not a success call with a missing value.
        new RestAPI.EncryptedPassword(WebServices.baseUrl + WebServices.passEncrypt, "", s => success = true, e => error = e);
        StartTest.RunUntil(() => error != null);

        Assert.Equal("WebServiceFailure", error);
        Assert.False(success);
    }

    [Fact]
    public void EncryptedPasswordTimesOutAfterFiveSecondsAndDropsTheLateReply()
    {
        // Each encrypt reply is held back one second of real time, so engine time can pass the
        // timeout while the reply is still pending.
        web.EncryptDelaySeconds = 1;
        string pass = null, error = null;
        int failures = 0;
        new RestAPI.EncryptedPassword(WebServices.baseUrl + WebServices.passEncrypt, "secret", s => pass = s, e => { error = e; failures++; });
        // Sent after the first and delayed as long, so the first reply is in once this one is.
        WWW later = new WWW(WebServices.baseUrl + WebServices.passEncrypt, Form("secret"));
        // 4.9 s of engine time leaves the request pending; 0.2 s more reaches 5.1 s, past the
        // five-second limit.
        Engine.Run(4.9f);
        Assert.Null(error);
        Engine.Run(0.2f);
        Assert.Equal("WebService Timeout", error);

        // Waiting on the later request guarantees the first reply has arrived too.
        StartTest.RunUntil(() => later.isDone);
        // One more frame gives the timed-out request its late reply; pass stays null and failures
        // stays 1, so the reply is dropped and the failure is not reported twice.
        Engine.Step(0.1f);
        Assert.Null(pass);
        Assert.Equal(1, failures);
    }

    [Fact]
    public void DownloadImageSetsAUIImageSpriteAndShowsIt()
    {
        Image image = new GameObject("Avatar").AddComponent<Image>();
        // The image starts disabled, so the enabled check below shows the download turned it on.
        image.enabled = false;
        new DownloadImage.ToUIImage(WebServices.baseUrl + "face.png", image);
        StartTest.RunUntil(() => image.sprite != null);

        Assert.True(image.enabled);
        // The sprite covers the whole 3x2 image.
        Assert.Equal(new Rect(0, 0, 3, 2), image.sprite.rect);
    }

    [Fact]
    public void DownloadImageToMaterialIsCachedForTheNextCall()
    {
        string url = WebServices.baseUrl + "face.png";
        Material first = new Material(), second = new Material();
        new DownloadImage.ToMaterial(url, first);
        StartTest.RunUntil(() => first.mainTexture != null);
        Assert.Equal(3, first.mainTexture.width);

        // No frame passes: only the cache can give the texture now.
        new DownloadImage.ToMaterial(url, second);
        // The very same texture object, because the second call gets it from the cache without a
        // download.
        Assert.Same(first.mainTexture, second.mainTexture);
    }

    [Fact]
    public void DataManagerSavesAndAFreshOneLoadsButIgnoresAMalformedFile()
    {
        new GameObject("Data").AddComponent<DataManager>();
        DataManager.persistentData.bestScore = 42;
        DataManager.persistentData.u = "ann";
        DataManager.save();

        // Resetting the engine and adding a new component acts as a new run, so the fresh
        // instance's data must come from the file saved above.
        Engine.Reset();
        DataManager fresh = new GameObject("Data").AddComponent<DataManager>();
        Assert.Equal(42, fresh.data.bestScore);
        // The static persistentData holds the loaded values as well as the instance's data.
        Assert.Equal("ann", DataManager.persistentData.u);

        // Text that is not JSON is written into the data folder; the load must keep the value
        // already held, 42.
        File.WriteAllText(Path.Combine(folder, "screenshot.png"), "{not json");
        DataManager.load();
        Assert.Equal(42, DataManager.persistentData.bestScore);
    }

    [Fact]
    public void ResourceImageLoadsWhileEnabledAndUnloadsWhenDisabled()
    {
        GameObject go = new GameObject("Icon");
        // The object is inactive while the component is added and its path is set, so the sprite
        // loads on activation and not on AddComponent.
        go.SetActive(false);
        Image image = go.AddComponent<Image>();
        go.AddComponent<ResourceImage>().path = "Avatars/cat";

        go.SetActive(true);
        // The sprite is loaded from the resource at Avatars/cat while the object is active and
        // cleared when it becomes inactive.
        Assert.Equal("cat", image.sprite.name);
        go.SetActive(false);
        Assert.Null(image.sprite);
    }

    [Fact]
    public void LoadSceneProcessOpensTheScene()
    {
        // Tiny is registered with one object, TinyRoot, which is built when the scene loads.
        SceneManager.RegisterScene("Tiny", () => new GameObject("TinyRoot"));
        new GameObject("Old");
        new LoadSceneProcess("Tiny");
        // One 0.1 s step is enough for the scene load to finish.
        Engine.Step(0.1f);

        Assert.Equal("Tiny", SceneManager.GetActiveScene().name);
        Assert.NotNull(Engine.Find("TinyRoot"));
        // Old is gone, which shows the previous scene's objects were removed.
        Assert.Null(Engine.Find("Old"));
    }
}

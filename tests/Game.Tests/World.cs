// Test helper: one server stand-in for the run, a fresh world and PlayerPrefs file per test,
// and small lookups into the loaded scenes.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
    static GameServer.Server server;

    public static string ResourcesDir
    {
        get {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent) {
                if (Directory.Exists(Path.Combine(dir.FullName, "Resources"))) return Path.Combine(dir.FullName, "Resources");
            }
            throw new DirectoryNotFoundException("Resources");
        }
    }

    public static GameServer.Server Server
    {
        get {
            if (server == null) server = GameServer.Server.Start(FreePort(), ResourcesDir);
            return server;
        }
    }

    /// <summary>A port on this machine where nothing listens.</summary>
    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>Runs frames until the request under way has been answered and its callback has run.</summary>
    public static void Settle()
    {
        Assert.True(Engine.RunUntil(() => !Common.commonParameters.isConnecting), "request never answered");
    }

    /// <summary>A new world through the start's own composition, with empty prefs.</summary>
    public static GameObject Start()
    {
        SceneManager.sceneChanged -= TitleVoices;
        SceneManager.sceneChanged += TitleVoices;
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        return GameHost.Compose(Server.Url);
    }

    /// <summary>The title scene holds its two voice clips (missing art: blank placeholders).</summary>
    static void TitleVoices(string scene, bool loaded)
    {
        if (scene != "Title" || !loaded) return;
        MenuWorld.Set(Script<TitleScene>(), "TitleClip", new[] { new AudioClip(), new AudioClip() });
    }

    public static CommonObjectFind Common { get { return CommonObjectFind.GetCommonObjectFind(); } }

    public static bool Loaded(string scene)
    {
        return Enumerable.Range(0, SceneManager.sceneCount).Any(i => SceneManager.GetSceneAt(i).name == scene);
    }

    public static T Script<T>() where T : class
    {
        return Engine.LiveBehaviours().OfType<T>().LastOrDefault();
    }

    /// <summary>Runs frames until the scene change settles on the named scene.</summary>
    public static void RunTo(string scene)
    {
        Assert.True(Engine.RunUntil(() => Loaded(scene) && !Common.commonParameters.cantTouch), "never reached " + scene);
    }

    /// <summary>The newest open popup.</summary>
    public static PopupBase Popup { get { return Script<PopupBase>(); } }
}

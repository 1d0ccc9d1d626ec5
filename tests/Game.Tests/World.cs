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
        var common = GameHost.Compose(Server.Url);
        PopupPrefabs();
        return common;
    }

    /// <summary>The popup prefabs of PopupDefine hold the labels that PopupManager fills (missing art: placeholders).</summary>
    static void PopupPrefabs()
    {
        string[] labels = { "Text", "NameText", "LvText1", "LvText2", "nowDia", "nextDia", "P2Text", "P1TextOld", "P1TextNew", "P2TextOld", "P2TextNew",
            "P3TextOld", "P3TextNew", "LevelTextOld", "LevelTextNew", "CoinTextOld", "CoinTextNew" };
        foreach (var path in typeof(PopupDefine).GetFields().Select(f => f.GetValue(null)).OfType<string>()) {
            foreach (var label in labels) MenuWorld.Add<UnityEngine.UI.Text>(Resources.Load<GameObject>(path).transform, label);
        }
    }

    /// <summary>A label of the newest open popup, as PopupManager filled it.</summary>
    public static string PopupText(string label)
    {
        return Popup.transform.Find(label).GetComponent<UnityEngine.UI.Text>().text;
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

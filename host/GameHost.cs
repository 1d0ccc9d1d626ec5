// The start: does the engine's part and no more. It points the game at the server, fills the
// scene table, makes the Common scene's objects that CommonObjectFind looks up, and runs frames.
// A typed line taps: it names a public handler of a loaded script (TapButton, AgreeButton, ...),
// with one string argument after a space (TapButton OK).
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GameHost
{
    /// <summary>The scene table: each scene's root object and the root script the code names for it.</summary>
    public static void FillSceneTable()
    {
        foreach (var name in Enum.GetNames(typeof(MenuDefine.MENU_SCENE_NAME))) {
            SceneManager.scenes[name] = (MenuDefine.MENU_OBJ_SCENE_OBJECTS, typeof(MenuSceneBase));
        }
        SceneManager.scenes[CommonDefine.SCENE_NAME.Logo.ToString()] = ("SceneObject", typeof(LogoScene));
        SceneManager.scenes[CommonDefine.SCENE_NAME.Title.ToString()] = ("SceneObject", typeof(TitleScene));
        SceneManager.scenes[CommonDefine.SCENE_NAME.TermsOfService.ToString()] = ("SceneObject", typeof(TermsOfService));
        SceneManager.scenes[CommonDefine.SCENE_NAME.Game.ToString()] = ("SceneObject", typeof(GameScene));
        SceneManager.scenes[CommonDefine.SCENE_NAME.Scenario.ToString()] = ("SceneObject", typeof(ScenarioMain));
        SceneManager.scenes[CommonDefine.SCENE_NAME.MenuCommon.ToString()] = ("SceneObject", typeof(MenuScene));
    }

    /// <summary>Makes a new world with the Common scene's objects; the game starts on the next frame.</summary>
    public static GameObject Compose(string serverUrl)
    {
        Engine.Reset();
        NetworkDefine.SERVER_URL = serverUrl;
        FillSceneTable();

        new GameObject("SceneChangeBlackout").AddComponent<Image>();
        new GameObject("SeManager").AddComponent<SeManager>();
        new GameObject("BgmManager").AddComponent<BgmManager>();
        new GameObject("ConnectingCanvas").AddComponent<WaitAction>();
        new GameObject("LoadingCanvas").AddComponent<WaitAction>();

        // CommonObjectFind first: its Start finds the objects that the others' Start read.
        var common = new GameObject("CommonObject");
        common.AddComponent<CommonObjectFind>();
        common.AddComponent<CommonParameters>();
        common.AddComponent<MstData>();
        common.AddComponent<SceneChangeManager>();
        common.AddComponent<PopupManager>();
        common.AddComponent<AdsManager>();
        common.AddComponent<Purchaser>();
        return common;
    }

    /// <summary>Calls the named public handler on the newest loaded script that has it, as its button would:
    /// `Handler` takes no argument, `Handler arg` one string. An exception it throws is logged as the engine does.</summary>
    public static string Tap(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string[] parts = words[0].Split('.');
        string method = parts[parts.Length - 1];
        string script = parts.Length > 1 ? parts[0] : null;
        Type[] types = words.Length > 1 ? new[] { typeof(string) } : Type.EmptyTypes;
        var target = Engine.LiveBehaviours().LastOrDefault(b =>
            (script == null || b.GetType().Name == script) && b.GetType().GetMethod(method, types) != null);
        if (target == null) return "no loaded script has a public " + line.Trim();
        try {
            target.GetType().GetMethod(method, types).Invoke(target, words.Length > 1 ? new object[] { words[1] } : null);
        } catch (TargetInvocationException e) {
            Engine.LogException(e.InnerException);
        }
        return "tapped " + target.GetType().Name + "." + method;
    }

    static void Main(string[] args)
    {
        string url = args.Length > 0 ? args[0]
            : Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8930/spagun/API/Service.php";
        SceneManager.sceneChanged += (name, loaded) => Console.WriteLine((loaded ? "[scene] loaded " : "[scene] unloaded ") + name);
        UnityWebRequest.exchanged += (uri, form, body) => {
            string action = form.FirstOrDefault(f => f.Key == "action_id").Value;
            if (body == null) {
                Console.WriteLine("[request] action " + action + " -> network error");
                return;
            }
            var reply = JsonUtility.FromJson<APIData.BaseResponse>(body);
            Console.WriteLine("[request] action " + action + " -> result " + reply.result + " errCode " + reply.errCode);
        };
        Console.WriteLine("[start] server " + url);
        Compose(url);

        var taps = new ConcurrentQueue<string>();
        new Thread(() => {
            string l;
            while ((l = Console.ReadLine()) != null) taps.Enqueue(l);
        }) { IsBackground = true }.Start();

        while (true) {
            while (taps.TryDequeue(out string tap)) {
                if (tap.Trim().Length > 0) Console.WriteLine("[tap] " + Tap(tap));
            }
            Engine.Step();
            Thread.Sleep((int)(Engine.FrameLength * 1000));
        }
    }
}

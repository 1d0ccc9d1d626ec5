// The server jobs on the real stand-in: the title's sign-up and sign-in (J2), the stage result a launch
// sends (J3), the debug buttons (J23), the connection-test buttons (J24), and the rules of
// SceneBase.PostWebRequest that they rest on (update, maintenance, network error).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

public class ServerTests : IDisposable
{
    const string UnexpectedError = "予期せぬエラーが発生しました。\r\n時間をおいて再度ボタンを押してください。";

    /// <summary>What the game sent and what came back (null on a network error), in order.</summary>
    readonly List<(int action, Dictionary<string, string> form, string body)> sent = new List<(int, Dictionary<string, string>, string)>();

    public ServerTests() { UnityWebRequest.exchanged += Record; }

    public void Dispose()
    {
        UnityWebRequest.exchanged -= Record;
        World.Server.MaintenanceEndTime = "";
        World.Server.LatestVersion = null;
    }

    void Record(string url, IReadOnlyList<KeyValuePair<string, string>> form, string body)
    {
        var fields = form.ToDictionary(f => f.Key, f => f.Value);
        lock (sent) sent.Add((int.Parse(fields["action_id"]), fields, body));
    }

    static CommonParameters Params { get { return World.Common.commonParameters; } }

    /// <summary>Runs frames until the request under way has been answered and its callback has run.</summary>
    static void Settle()
    {
        World.Settle();
        Assert.Empty(Engine.Errors);
    }

    /// <summary>The last exchange of the action, its reply read as the client reads it.</summary>
    (Dictionary<string, string> form, T reply) Last<T>(int action)
    {
        lock (sent) {
            var (_, form, body) = sent.Last(x => x.action == action);
            Assert.NotNull(body);
            return (form, JsonUtility.FromJson<T>(body));
        }
    }

    /// <summary>The last answered exchange of the action, if any.</summary>
    (Dictionary<string, string>, string)? Last(int action)
    {
        lock (sent) {
            var hit = sent.LastOrDefault(x => x.action == action && x.body != null);
            return hit.form == null ? null : (hit.form, hit.body);
        }
    }

    int Count(int action) { lock (sent) return sent.Count(x => x.action == action && x.body != null); }  // answered ones

    /// <summary>A new launch of the game on the same device: the PlayerPrefs stay.</summary>
    static void Relaunch(bool toTitle = true)
    {
        string prefs = PlayerPrefs.path;
        World.Start();
        PlayerPrefs.path = prefs;
        if (toTitle) World.RunTo("Title");
    }

    /// <summary>A first launch and a title tap: a new player, left on the terms screen.</summary>
    AddUserAPIData.Response Register()
    {
        World.Start();
        World.RunTo("Title");
        World.Script<TitleScene>().TapButton();
        Settle();
        World.RunTo("TermsOfService");
        return Last<AddUserAPIData.Response>(NetworkDefine.ACTION_ID_ADD_USER).reply;
    }

    static string Json(object o) { return JsonUtility.ToJson(o); }

    static int Dia(TblUser u) { return u.freeDia + u.purchaseDia; }

    /// <summary>An address on this machine where nothing listens.</summary>
    static string DeadUrl()
    {
        return "http://127.0.0.1:" + World.FreePort() + "/spagun/API/Service.php";
    }

    // ---- J2: the title tap ----

    [Fact]
    public void TitleTapWithNoSavedUserRegistersOneAndGoesToTerms()
    {
        var reply = Register();

        Assert.True(reply.result);
        Assert.False(Last<AddUserAPIData.Response>(1).form.ContainsKey("userId"));
        Assert.NotEqual("", reply.userData.userId);
        Assert.NotEqual("", reply.userData.authPass);
        Assert.Equal(reply.userData.userId, PlayerPrefs.GetString("UserID"));
        Assert.Equal(reply.userData.authPass, PlayerPrefs.GetString("AuthPass"));
        Assert.Equal(Json(reply.userData), Json(Params.userData));
        Assert.Equal("01001", Assert.Single(Params.userWeapon).weaponId);
        Assert.Equal("001", Assert.Single(Params.userCharaPossession).charaId);
        Assert.NotEmpty(Params.userCharaReinforce);
        Assert.All(Params.userCharaReinforce, r => Assert.Equal(("001", 1), (r.charaId, r.level)));
        Assert.Empty(Params.userStage);
        Assert.False(World.Loaded("Title"));
    }

    [Fact]
    public void TitleTapWithSavedUserSignsInAndGoesToMenu()
    {
        var registered = Register();
        // what the terms screen and the tutorial leave behind
        PlayerPrefs.SetInt("TermsOfServiceFlg", 1);
        PlayerPrefs.SetInt("gameTutorialPlay", 0);
        Relaunch();

        SceneManager.sceneChanged += MenuWorld.Build;
        try {
            World.Script<TitleScene>().TapButton();
            Settle();
            var (form, reply) = Last<GetUserAPIData.Response>(NetworkDefine.ACTION_ID_GET_USER);
            Assert.Equal((registered.userData.userId, registered.userData.authPass), (form["userId"], form["authCode"]));
            Assert.True(reply.result);
            Assert.Equal(registered.userData.userId, Params.userData.userId);
            Assert.Equal(Json(reply.userData), Json(Params.userData));
            Assert.Equal(Json(reply.userWeapon), Json(Params.userWeapon.ToArray()));
            Assert.Equal(Json(reply.userCharaReinforce), Json(Params.userCharaReinforce.ToArray()));
            World.RunTo("MenuCommon");
            Assert.Empty(Engine.Errors);
        } finally {
            SceneManager.sceneChanged -= MenuWorld.Build;
        }
    }

    [Fact]
    public void TitleTapRefusedShowsErrorAndStaysOnTitle()
    {
        World.Start();
        PlayerPrefs.SetString("UserID", "123");
        PlayerPrefs.SetString("AuthPass", "not-known");
        World.RunTo("Title");

        World.Script<TitleScene>().TapButton();
        Settle();

        var reply = Last<GetUserAPIData.Response>(NetworkDefine.ACTION_ID_GET_USER).reply;
        Assert.Equal((false, "EC0101"), (reply.result, reply.errCode));
        Assert.Equal(UnexpectedError, World.PopupText("Text"));
        Assert.Null(Params.userData);
        Engine.Run(3f);
        Assert.True(World.Loaded("Title"));
        Assert.Equal(CommonDefine.SCENE_NAME.Title, Params.nowScene);
    }

    // ---- J3: the stage result a launch sends ----

    [Fact]
    public void LaunchSendsSavedStageResultAndResetsFlagOnlyAfterReply()
    {
        var registered = Register();
        // the stage that was started before the game stopped
        var start = new StartStageAPIData();
        start.SetRequest("scenarioId", 1);
        start.SetRequest("chapterId", 1);
        start.SetRequest("stageId", 1);
        start.SetRequest("charaId", "001");
        World.Script<TermsOfService>().PostWebRequest<StartStageAPIData.Response>(start, r => Assert.True(r.result));
        Settle();
        // what GameScene saved at the stage's end
        PlayerPrefs.SetInt("clearFlg", 1);
        PlayerPrefs.SetInt("mission1", 1);
        PlayerPrefs.SetInt("mission2", 0);
        PlayerPrefs.SetInt("mission3", 1);
        PlayerPrefs.SetFloat("reveivedDamageCount", 12.5f);
        PlayerPrefs.SetString("enemyInfo", "00101,3|00102,1");

        // no server: the result stays pending
        Relaunch(false);
        NetworkDefine.SERVER_URL = DeadUrl();
        World.RunTo("Title");
        Settle();
        Assert.Null(Last(NetworkDefine.ACTION_ID_FINISH_STAGE));
        Assert.StartsWith("通信エラー", World.PopupText("Text"));
        Assert.Equal(1, PlayerPrefs.GetInt("clearFlg"));

        // the server refuses it: it stays pending too
        PlayerPrefs.SetString("AuthPass", "not-known");
        Relaunch();
        Settle();
        Assert.False(Last<FinishStageAPIData.Response>(NetworkDefine.ACTION_ID_FINISH_STAGE).reply.result);
        Assert.Equal(1, PlayerPrefs.GetInt("clearFlg"));
        PlayerPrefs.SetString("AuthPass", registered.userData.authPass);

        Relaunch(false);
        Assert.True(Engine.RunUntil(() => World.Loaded("Title") && Params.isConnecting));
        Assert.Equal(1, PlayerPrefs.GetInt("clearFlg"));
        Settle();
        Assert.Equal(0, PlayerPrefs.GetInt("clearFlg"));
        var (form, reply) = Last<FinishStageAPIData.Response>(NetworkDefine.ACTION_ID_FINISH_STAGE);
        Assert.Equal(("1", "1", "0", "1", "12.5", "00101,3|00102,1"),
            (form["clearFlg"], form["mission1"], form["mission2"], form["mission3"], form["damageCount"], form["enemyInfo"]));
        var stage = World.Common.mstData.mstStage.Single(s => (s.scenarioId, s.chapterId, s.stageId) == (1, 1, 1));
        Assert.Equal(registered.userData.coin + stage.coin, reply.userData.coin);
        Assert.Equal(Json(reply.userData), Json(Params.userData));

        // the stand-in kept it: the next sign-in reads it back
        World.RunTo("Title");
        World.Script<TitleScene>().TapButton();
        Settle();
        Assert.Equal(("1", "1", "0", "1"), Params.userStage.Where(s => (s.scenarioId, s.chapterId, s.stageId) == (1, 1, 1))
            .Select(s => (s.clearFlg, s.mission1, s.mission2, s.mission3)).Single());
        Assert.Equal(new[] { ("00101", 3), ("00102", 1) }, Params.userEnemy.Select(e => (e.enemyId, e.defeatedCount)).OrderBy(e => e.Item1));
        Assert.Equal(stage.exp, Params.userCharaPossession.Single(c => c.charaId == "001").exp);
        Assert.Equal(2, Count(NetworkDefine.ACTION_ID_FINISH_STAGE));   // the refused one and the accepted one
    }

    // ---- J23: the debug buttons ----

    [Fact]
    public void DebugButtonsReachTheServerAndShowWhatTheyDid()
    {
        MenuWorld.Open();
        var root = GameObject.Find("SceneObject").transform;
        DebugButton Button(DebugButton.DEBUG_KIND kind)
        {
            var button = MenuWorld.Add<DebugButton>(root, "Debug" + kind);
            button.debugKind = kind;
            Engine.Step();
            return button;
        }
        string Tap(DebugButton button)
        {
            button.TapButton();
            Settle();
            var popup = World.Popup;
            string text = World.PopupText("Text");
            popup.TapButton("OK");
            Engine.Step();
            return text;
        }
        var before = Params.userData;

        Assert.Equal("ジャックス編-チャプター1を" + Environment.NewLine + "クリアした状態にしました", Tap(Button(DebugButton.DEBUG_KIND.CHAPTER_CLEAR)));
        var clear = Last<DebugClearStageAPIData.Response>(NetworkDefine.ACTION_ID_DEBUG_CLEAR_STAGE).form;
        Assert.Equal(("1", "1"), (clear["scenarioId"], clear["chapterId"]));
        Assert.Equal("ダイヤを100,000付与しました", Tap(Button(DebugButton.DEBUG_KIND.GET_DIA)));
        Assert.Equal("コインを999,999付与しました", Tap(Button(DebugButton.DEBUG_KIND.GET_COIN)));
        Assert.All(new[] { 100, 102, 103 }, a => Assert.True(Last<DebugGetDiaAPIData.Response>(a).reply.debugResult));

        // the stand-in kept what they did: a sign-in reads it back
        GetUserAPIData.Response user = null;
        root.GetComponentInChildren<DebugButton>().PostWebRequest<GetUserAPIData.Response>(new GetUserAPIData(), r => user = r);
        Settle();
        Assert.Equal(Dia(before) + 100000, Dia(user.userData));
        Assert.Equal(999999, user.userData.coin);
        var chapter = World.Common.mstData.mstStage.Where(s => (s.scenarioId, s.chapterId) == (1, 1)).Select(s => s.stageId);
        Assert.Equal(chapter.OrderBy(x => x), user.userStage.Where(s => s.clearFlg == "1" && (s.scenarioId, s.chapterId) == (1, 1)).Select(s => s.stageId).OrderBy(x => x));

        // a refused reply shows the error popup
        PlayerPrefs.SetString("AuthPass", "not-known");
        Assert.StartsWith("予期せぬエラー", Tap(Button(DebugButton.DEBUG_KIND.GET_COIN)));
        Assert.Equal("EC0101", Last<DebugGetCoinAPIData.Response>(103).reply.errCode);

        Assert.StartsWith("PlayerPrefsを全て削除しました。", Tap(Button(DebugButton.DEBUG_KIND.DELETE_ALL)));
        Assert.False(PlayerPrefs.HasKey("UserID"));
        int count;
        lock (sent) count = sent.Count;
        Button(DebugButton.DEBUG_KIND.GET_DIA).TapButton();
        Engine.Run(1f);
        lock (sent) Assert.Equal(count, sent.Count);
        Assert.Null(World.Popup);
    }

    // ---- J24: the connection-test buttons ----

    [Fact]
    public void EachConnectionTestButtonSendsItsRequestAndKeepsTheReply()
    {
        MenuWorld.Open();
        var root = GameObject.Find("SceneObject").transform;
        var mst = World.Common.mstData;
        var grant = MenuWorld.Add<DebugButton>(root, "DebugDia");
        grant.debugKind = DebugButton.DEBUG_KIND.GET_DIA;
        Engine.Step();
        grant.TapButton();  // dia for the spends below
        Settle();

        MstShopCoin[] coinShop = null;
        int NeedCoin(string levelUpTblId, int level) { return mst.mstLevelUp.Single(l => l.levelUpTblId == levelUpTblId && l.nowLevel == level).needCoin; }
        var stage = mst.mstStage.Single(s => (s.scenarioId, s.chapterId, s.stageId) == (1, 1, 1));
        // In an order where each spend is affordable: the stage's exp pays for the character's level.
        var walk = new (ConnectionTest.TEST_BUTTON_KIND kind, int action, Action<TblUser, TblUser> check)[] {
            (ConnectionTest.TEST_BUTTON_KIND.TEST_START_STAGE, 11, (b, a) => Assert.True(a.stamina < b.stamina)),
            (ConnectionTest.TEST_BUTTON_KIND.TEST_FINISH_STAGE, 12, (b, a) => Assert.Equal(b.coin + stage.coin, a.coin)),
            (ConnectionTest.TEST_BUTTON_KIND.TEST_HEAL_STAMINA, 8, (b, a) => Assert.Equal((CommonDefine.MAX_STAMINA, Dia(b) - 1), (a.stamina, Dia(a)))),
            (ConnectionTest.TEST_BUTTON_KIND.TEST_CONTINUE, 13, (b, a) => Assert.Equal(Dia(b) - 1, Dia(a))),
            (ConnectionTest.TEST_BUTTON_KIND.TEST_GET_SHOP_DIA_LIST, 4, (b, a) => {
                Assert.Same(b, a);
                Assert.NotEmpty(Last<GetShopDiaAPIData.Response>(4).reply.itemList);
            }),
            (ConnectionTest.TEST_BUTTON_KIND.TEST_GET_SHOP_COIN_LIST, 5, (b, a) => {
                Assert.Same(b, a);
                coinShop = Last<GetShopCoinAPIData.Response>(5).reply.itemList;
            }),
            (ConnectionTest.TEST_BUTTON_KIND.TEST_PURCHASE_COIN, 7, (b, a) => {
                var item = coinShop.Single(i => i.itemId == "102");
                Assert.Equal((Dia(b) - item.price, b.coin + item.coin), (Dia(a), a.coin));
            }),
            (ConnectionTest.TEST_BUTTON_KIND.TEST_REINFORCE_WEAPON, 9, (b, a) => {
                Assert.Equal(b.coin - NeedCoin(mst.mstWeapon.Single(w => w.weaponId == "01001").levelUpTblId, 1), a.coin);
                Assert.Equal(2, Params.userWeapon.Single(w => w.weaponId == "01001").level);
            }),
            (ConnectionTest.TEST_BUTTON_KIND.TEST_REINFORCE_CHARACTER, 10, (b, a) =>
                Assert.Equal(2, Params.userCharaReinforce.Single(r => (r.charaId, r.reinforceId) == ("001", "001")).level)),
            (ConnectionTest.TEST_BUTTON_KIND.TEST_ROLL_1_GACHA, 14, (b, a) => Assert.Equal(Dia(b) - 5, Dia(a))),  // GachaButton's price
            (ConnectionTest.TEST_BUTTON_KIND.TEST_ROLL_10_GACHA, 15, (b, a) => Assert.Equal(Dia(b) - 50, Dia(a))),
        };
        Assert.Equal(Enum.GetValues<ConnectionTest.TEST_BUTTON_KIND>().OrderBy(k => k), walk.Select(w => w.kind).OrderBy(k => k));

        foreach (var (kind, action, check) in walk) {
            var button = MenuWorld.Add<ConnectionTest>(root, "Test" + kind);
            button.buttonKind = kind;
            Engine.Step();
            var before = Params.userData;
            int count = Count(action);
            button.TapButton();
            Settle();
            Assert.Equal(count + 1, Count(action));
            var reply = Last<FinishStageAPIData.Response>(action).reply;  // the widest reply: userData and the lists
            Assert.True(reply.result, kind + " " + reply.errCode);
            if (!ReferenceEquals(before, Params.userData)) Assert.Equal(Json(reply.userData), Json(Params.userData));
            if (reply.userWeapon != null && action != 12) Assert.Equal(Json(reply.userWeapon), Json(Params.userWeapon.ToArray()));
            check(before, Params.userData);
            button.gameObject.SetActive(false);
        }
    }

    // ---- the rules the requests rest on: SceneBase.PostWebRequest ----

    [Fact]
    public void UpdateMaintenanceNetworkOrHttpErrorShowsItsPopupAndSkipsTheCallback()
    {
        Register();
        var terms = World.Script<TermsOfService>();
        string url = NetworkDefine.SERVER_URL;
        var cases = new (Action set, string popup)[] {
            (() => World.Server.MaintenanceEndTime = "2030/01/01 12:00", "メンテナンス中です。\r\n終了予定：2030/01/01 12:00"),
            (() => { World.Server.LatestVersion = "1.0"; World.Server.MaintenanceEndTime = "2030/01/01 12:00"; }, "新しいバージョン（1.0）があります。\r\nアップデートしてください。"),
            (() => NetworkDefine.SERVER_URL = DeadUrl(), "通信エラーが発生しました。\r\n通信環境の良い場所で再度お試しください。"),
            (() => NetworkDefine.SERVER_URL = url.Replace("Service.php", "Missing.php"), "通信エラーが発生しました。\r\n通信環境の良い場所で再度お試しください。"),
        };
        foreach (var (set, popup) in cases) {
            set();
            bool called = false;
            terms.PostWebRequest<GetUserAPIData.Response>(new GetUserAPIData(), r => called = true);
            Settle();
            Assert.False(called);
            Assert.Equal(popup, World.PopupText("Text"));
            World.Popup.TapButton("OK");
            Engine.Step();
            Assert.Null(World.Popup);
            World.Server.LatestVersion = null;
            World.Server.MaintenanceEndTime = "";
            NetworkDefine.SERVER_URL = url;
        }

        // a server slow to answer: the frames go on while the request waits
        var silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        silent.Start();
        NetworkDefine.SERVER_URL = "http://127.0.0.1:" + ((System.Net.IPEndPoint)silent.LocalEndpoint).Port + "/spagun/API/Service.php";
        terms.PostWebRequest<GetUserAPIData.Response>(new GetUserAPIData(), r => { });
        var clock = System.Diagnostics.Stopwatch.StartNew();
        Engine.Run(2f);
        Assert.True(clock.Elapsed.TotalSeconds < 10 && Params.isConnecting);
        silent.Stop();
        Settle();
        Assert.StartsWith("通信エラー", World.PopupText("Text"));
        NetworkDefine.SERVER_URL = url;
    }
}

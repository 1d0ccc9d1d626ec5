// Plain stand-in for the game's server (the service at .../spagun/API/Service.php that APIData.Post
// calls). It keeps each user in memory and answers every action id of NetworkDefine with the JSON of
// the matching *APIData.Response class. Its shop and gacha rows are the Mst*.json files beside it.
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Web;

namespace GameServer;

public sealed class Server
{
    const int MaxStamina = 100, HealSeconds = 180, MaxDia = 999999, MaxCoin = 999999;
    const int StartDia = 50, StartCoin = 1000;              // what a new user gets
    const int HealDia = 1, GachaDia = 5, ContinueDia = 1;   // StaminaRecoveryButton, GachaButton, GameScene
    const int StageStamina = 10, AdsDia = 1, AdsSeconds = 1800;
    const int DefaultMaxLevel = 10, DefaultStageReward = 100;
    const string AuthError = "EC0101", BadRequest = "EC0100";  // codes the client shows as a plain error popup
    const string Path = "/spagun/API/Service.php";
    const string All = "userData userWeapon userCharaPossession userCharaReinforce userStage userEnemy";

    // The fields of each Response class beyond BaseResponse that come from the user's state.
    static readonly Dictionary<int, string> Fields = new()
    {
        [1] = All, [2] = All, [3] = All, [6] = "userData itemIdList", [7] = "userData",
        [8] = "userData healStaminaResult", [9] = "userData userWeapon",
        [10] = "userData userCharaPossession userCharaReinforce", [11] = "userData", [12] = All,
        [13] = "userData continueResult", [14] = "userData userWeapon", [15] = "userData userWeapon",
        [16] = "userData adsResult", [19] = "userData weaponPossession", [100] = "debugResult",
        [101] = "debugResult userData userCharaPossession", [102] = "debugResult", [103] = "debugResult",
        [104] = "debugResult userData userWeapon", [105] = "debugResult userCharaPossession userCharaReinforce",
    };

    static readonly JsonSerializerOptions Json = new() { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    readonly HttpListener listener = new();
    readonly string resourcesDir;
    readonly Action<string>? log;
    readonly Dictionary<string, User> users = new();

    public string Url { get; }

    /// <summary>While not empty the service is down for maintenance: every reply carries this end time and does nothing.</summary>
    public string MaintenanceEndTime { get; set; } = "";

    /// <summary>The newest client version; a request whose versionId is older is told to update and does nothing (null: no check).</summary>
    public string? LatestVersion { get; set; }

    /// <summary>Where an outdated client is sent to update.</summary>
    public string UpdateUrl { get; set; } = "";

    Server(int port, string resourcesDir, Action<string>? log)
    {
        this.resourcesDir = resourcesDir;
        this.log = log;
        Url = $"http://127.0.0.1:{port}{Path}";
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
    }

    public static Server Start(int port, string resourcesDir, Action<string>? log = null)
    {
        var server = new Server(port, resourcesDir, log);
        server.listener.Start();
        new Thread(server.Loop) { IsBackground = true, Name = "GameServer" }.Start();
        return server;
    }

    public void Stop() => listener.Close();

    // One request at a time, so the state needs no locks.
    void Loop()
    {
        while (true)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); } catch (Exception) { return; }
            try { Serve(ctx); }
            catch (Exception e)
            {
                log?.Invoke("error: " + e.Message);
                try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
            }
        }
    }

    void Serve(HttpListenerContext ctx)
    {
        if (ctx.Request.Url!.AbsolutePath != Path)
        {
            ctx.Response.StatusCode = 404;
            ctx.Response.Close();
            return;
        }
        string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
        var f = HttpUtility.ParseQueryString(body);
        var reply = Handle(f);
        byte[] bytes = Encoding.UTF8.GetBytes(reply.ToJsonString(Json));
        ctx.Response.ContentType = "application/json; charset=utf-8";
        ctx.Response.OutputStream.Write(bytes);
        ctx.Response.Close();
        log?.Invoke($"action {f["action_id"]} result {reply["result"]!.ToJsonString()} errCode {reply["errCode"]}");
    }

    JsonObject Handle(NameValueCollection f)
    {
        int action = Int(f["action_id"]);
        var r = new JsonObject { ["result"] = true, ["errCode"] = "", ["menteEndTime"] = "", ["update_version"] = Version(false, "", "") };
        // Either one stops the request; both are sent, and the client decides which it shows.
        bool outdated = Outdated(f["versionId"]);
        if (outdated) r["update_version"] = Version(true, LatestVersion!, UpdateUrl);
        if (MaintenanceEndTime != "") r["menteEndTime"] = MaintenanceEndTime;
        if (outdated || MaintenanceEndTime != "") return Fail(r, "");
        User? u;
        if (action == 1) u = NewUser();
        else if (!users.TryGetValue(f["userId"] ?? "", out u) || u.Data.authPass != f["authCode"])
            return Fail(r, AuthError);
        Regen(u.Data);

        string? err = action switch
        {
            1 or 2 or 3 => null,
            4 => List(r, "itemList", Rows("MstShopDia", DataDir)),
            5 => List(r, "itemList", Rows("MstShopCoin", DataDir)),
            6 => "EC9101",  // a store purchase the stand-in cannot confirm
            7 => PurchaseCoin(u, f["itemId"]),
            8 => HealStamina(u),
            9 => ReinforceWeapon(u, f["weaponId"], true),
            10 => ReinforceChara(u, f["charaId"], f["reinforceId"], true),
            11 => StartStage(u, f),
            12 => FinishStage(u, f),
            13 => SpendDia(u.Data, ContinueDia) ? null : "EC0001",
            14 or 15 => Roll(r, u, action == 14 ? 1 : 10),
            16 => WatchAds(u.Data),
            17 => GachaList(r, u),
            18 => List(r, "itemList", Rows("MstShopWeapon", DataDir).Select(w => WithLevel(w, u)).ToList()),
            19 => PurchaseWeapon(u, f["weaponId"]),
            100 => DebugClearChapter(u, Int(f["scenarioId"]), Int(f["chapterId"])),
            101 => Debug(() => Chara(u, f["charaId"] ?? "001").exp += 100000),
            102 => Debug(() => u.Data.freeDia = Math.Min(MaxDia, u.Data.freeDia + 100000)),
            103 => Debug(() => u.Data.coin = Math.Min(MaxCoin, u.Data.coin + 999999)),
            104 => ReinforceWeapon(u, f["weaponId"], false),
            105 => ReinforceChara(u, f["charaId"], f["reinforceId"], false),
            _ => BadRequest,
        };

        Regen(u.Data);
        foreach (string name in (Fields.GetValueOrDefault(action) ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries))
            r[name] = Part(u, name, err == null);
        return err == null ? r : Fail(r, err);
    }

    // Action 1 sends no versionId, so only the other actions are checked.
    bool Outdated(string? versionId) =>
        LatestVersion != null && versionId != null && System.Version.TryParse(versionId, out var have)
        && System.Version.TryParse(LatestVersion, out var latest) && have < latest;

    static JsonObject Version(bool updateFlg, string versionId, string url) =>
        new() { ["updateFlg"] = updateFlg, ["versionId"] = versionId, ["url"] = url };

    static JsonObject Fail(JsonObject r, string errCode)
    {
        r["result"] = false;
        r["errCode"] = errCode;
        return r;
    }

    static JsonNode? Part(User u, string name, bool ok) => name switch
    {
        "userData" => Node(u.Data),
        "userWeapon" or "weaponPossession" => Node(u.Weapons),
        "userCharaPossession" => Node(u.Charas),
        "userCharaReinforce" => Node(u.Reinforces),
        "userStage" => Node(u.Stages),
        "userEnemy" => Node(u.Enemies),
        "itemIdList" => new JsonArray(),
        _ => (JsonNode)ok,  // healStaminaResult, continueResult, adsResult, debugResult
    };

    static JsonNode? Node(object o) => JsonSerializer.SerializeToNode(o, Json);

    static string? List(JsonObject r, string name, List<JsonObject> rows)
    {
        r[name] = new JsonArray(rows.Select(x => (JsonNode)x.DeepClone()).ToArray());
        return null;
    }

    static string? Debug(Action grant)
    {
        grant();
        return null;
    }

    // ---- users ----

    User NewUser()
    {
        string id;
        do id = Random.Shared.Next(100000000, 1000000000).ToString(); while (users.ContainsKey(id));
        var u = new User();
        u.Data = new TblUser
        {
            userId = id, authPass = Guid.NewGuid().ToString("N"), freeDia = StartDia, coin = StartCoin,
            stamina = MaxStamina, lastWatchAds = DateTime.Now.AddSeconds(-AdsSeconds),
        };
        u.Weapons.Add(new TblWeaponPossession { userId = id, weaponId = "01001" });
        Chara(u, "001");
        users[id] = u;
        return u;
    }

    // Stamina comes back one point every HealSeconds up to the maximum; the ad clock runs down.
    static void Regen(TblUser d)
    {
        var now = DateTime.Now;
        int steps = (int)((now - d.lastHealStamina).TotalSeconds / HealSeconds);
        if (d.stamina < MaxStamina && steps > 0)
        {
            d.stamina = Math.Min(MaxStamina, d.stamina + steps);
            d.lastHealStamina = d.lastHealStamina.AddSeconds(steps * HealSeconds);
        }
        if (d.stamina >= MaxStamina) d.lastHealStamina = now;
        d.nextHealSeconds = Math.Max(0, HealSeconds - (int)(now - d.lastHealStamina).TotalSeconds);
        d.nextAdsSeconds = Math.Max(0, AdsSeconds - (int)(now - d.lastWatchAds).TotalSeconds);
    }

    static bool SpendDia(TblUser d, int dia)
    {
        if (d.freeDia + d.purchaseDia < dia) return false;
        int free = Math.Min(d.freeDia, dia);
        d.freeDia -= free;
        d.purchaseDia -= dia - free;
        return true;
    }

    static void AddCoin(TblUser d, int coin)
    {
        d.coin = Math.Min(MaxCoin, d.coin + coin);
        d.totalGetCoin += coin;
    }

    // The user's row of a character, made with its reinforcement rows (level 1) when missing.
    TblCharaPossession Chara(User u, string charaId)
    {
        var chara = u.Charas.Find(c => c.charaId == charaId);
        if (chara == null) u.Charas.Add(chara = new TblCharaPossession { userId = u.Data.userId, charaId = charaId });
        var ids = Rows("MstCharacterReinforce").Select(x => Txt(x, "reinforceId")).Distinct().ToList();
        foreach (string rid in ids)
            if (!u.Reinforces.Exists(x => x.charaId == charaId && x.reinforceId == rid))
                u.Reinforces.Add(new TblCharaReinforce { userId = u.Data.userId, charaId = charaId, reinforceId = rid, level = 1 });
        return chara;
    }

    // ---- actions ----

    string? PurchaseCoin(User u, string? itemId)
    {
        var item = Rows("MstShopCoin", DataDir).Find(x => Txt(x, "itemId") == itemId);
        if (item == null) return BadRequest;
        if (!SpendDia(u.Data, Num(item, "price", 0))) return "EC0001";
        AddCoin(u.Data, Num(item, "coin", 0));
        return null;
    }

    static string? HealStamina(User u)
    {
        if (u.Data.stamina >= MaxStamina) return "EC0004";
        if (!SpendDia(u.Data, HealDia)) return "EC0001";
        u.Data.stamina = MaxStamina;
        return null;
    }

    // Costs coin from MstLevelUp (the row of the weapon's levelUpTblId at its level), as WeaponTrainingScrollView shows.
    string? ReinforceWeapon(User u, string? weaponId, bool pay)
    {
        var w = u.Weapons.Find(x => x.weaponId == weaponId);
        if (w == null) return BadRequest;
        var mst = Rows("MstWeapon").Find(x => Txt(x, "weaponId") == weaponId);
        if (w.level >= Num(mst, "maxLevel", DefaultMaxLevel)) return "EC0005";
        int need = pay ? NeedCoin(Txt(mst, "levelUpTblId"), w.level) : 0;
        if (u.Data.coin < need) return "EC0002";
        u.Data.coin -= need;
        w.level++;
        return null;
    }

    // Costs the character's exp (MstLevelUp.needCoin), as CharacterTrainingGridLayout shows.
    string? ReinforceChara(User u, string? charaId, string? reinforceId, bool pay)
    {
        var rein = u.Reinforces.Find(x => x.charaId == charaId && x.reinforceId == reinforceId);
        var chara = u.Charas.Find(x => x.charaId == charaId);
        if (rein == null || chara == null) return BadRequest;
        var mst = Rows("MstCharacterReinforce").Find(x => Txt(x, "reinforceId") == reinforceId);
        if (rein.level >= Num(mst, "maxLevel", DefaultMaxLevel)) return "EC0005";
        int need = pay ? NeedCoin(Txt(mst, "levelUpTblId"), rein.level) : 0;
        if (chara.exp < need) return "EC0007";
        chara.exp -= need;
        rein.level++;
        return null;
    }

    static string? StartStage(User u, NameValueCollection f)
    {
        if (u.Data.stamina < StageStamina) return "EC0003";
        u.Data.stamina -= StageStamina;
        u.Data.totalConsumeStamina += StageStamina;
        u.Playing = new Playing(Int(f["scenarioId"]), Int(f["chapterId"]), Int(f["stageId"]), f["charaId"]);
        return null;
    }

    // The request names no stage, so the stage is the one last started.
    string? FinishStage(User u, NameValueCollection f)
    {
        var p = u.Playing;
        u.Playing = null;
        bool clear = Flag(f["clearFlg"]);
        if (p != null)
        {
            var row = Stage(u, p.Scenario, p.Chapter, p.Stage);
            var mst = Rows("MstStage").Find(x => Num(x, "scenarioId", 0) == p.Scenario && Num(x, "chapterId", 0) == p.Chapter && Num(x, "stageId", 0) == p.Stage);
            // The character that played, as GameResources picks it: the stage's own one until the stage is cleared, else the main one.
            string charaId = mst != null && row.clearFlg != "1" && Txt(mst, "characterId") != "000" ? Txt(mst, "characterId") : p.Chara ?? "";
            if (clear) row.clearFlg = "1";
            if (Flag(f["mission1"])) row.mission1 = "1";
            if (Flag(f["mission2"])) row.mission2 = "1";
            if (Flag(f["mission3"])) row.mission3 = "1";
            if (clear)
            {
                int times = Flag(f["adsFlg"]) ? 2 : 1;  // the ad on the result screen doubles the reward
                AddCoin(u.Data, Num(mst, "coin", DefaultStageReward) * times);
                if (charaId != "") Chara(u, charaId).exp += Num(mst, "exp", DefaultStageReward) * times;  // the player keeps the character that played
            }
        }
        // enemyInfo is "enemyId,count|enemyId,count"
        foreach (string item in (f["enemyInfo"] ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = item.Split(',');
            int count = parts.Length > 1 ? Int(parts[1]) : 0;
            var enemy = u.Enemies.Find(x => x.enemyId == parts[0]);
            if (enemy == null) u.Enemies.Add(enemy = new TblDefeatedEnemy { userId = u.Data.userId, enemyId = parts[0] });
            enemy.defeatedCount += count;
            u.Data.totalDefeatEnemy += count;
        }
        return null;
    }

    // Each roll draws, with equal chance, a gacha weapon not yet at its maxExLevel: a new weapon,
    // or one more exLevel of a held one.
    string? Roll(JsonObject r, User u, int count)
    {
        var items = Rows("MstGachaItem", DataDir);
        int Left(JsonObject item)
        {
            var w = u.Weapons.Find(x => x.weaponId == Txt(item, "weaponId"));
            return Num(item, "maxExLevel", 0) - (w?.exLevel ?? 0);
        }
        if (items.Sum(x => Math.Max(0, Left(x))) < count) return "EC0006";
        if (!SpendDia(u.Data, GachaDia * count)) return "EC0001";
        var results = new List<string>();
        for (int i = 0; i < count; i++)
        {
            var open = items.Where(x => Left(x) > 0).ToList();
            string id = Txt(open[Random.Shared.Next(open.Count)], "weaponId");
            var w = u.Weapons.Find(x => x.weaponId == id);
            if (w == null) u.Weapons.Add(new TblWeaponPossession { userId = u.Data.userId, weaponId = id });
            else w.exLevel++;
            results.Add(id);
        }
        r["gachaResult"] = count == 1 ? results[0] : new JsonArray(results.Select(x => (JsonNode)x).ToArray());
        return null;
    }

    string? GachaList(JsonObject r, User u)
    {
        var items = Rows("MstGachaItem", DataDir).Select(x => x.DeepClone().AsObject()).ToList();
        foreach (var item in items)
            item["exLevel"] = u.Weapons.Find(w => w.weaponId == Txt(item, "weaponId"))?.exLevel ?? 0;
        r["probability"] = items.Count == 0 ? 0f : 100f / items.Count;
        return List(r, "gachaItem", items);
    }

    static string? WatchAds(TblUser d)
    {
        if (d.nextAdsSeconds > 0) return BadRequest;  // still cooling down
        d.freeDia = Math.Min(MaxDia, d.freeDia + AdsDia);
        d.lastWatchAds = DateTime.Now;
        return null;
    }

    string? PurchaseWeapon(User u, string? weaponId)
    {
        var item = Rows("MstShopWeapon", DataDir).Find(x => Txt(x, "weaponId") == weaponId);
        if (item == null || u.Weapons.Exists(x => x.weaponId == weaponId)) return BadRequest;
        int price = Num(item, "price", 0);
        if (u.Data.coin < price) return "EC0008";  // the code WeaponContent shows for too few coins
        u.Data.coin -= price;
        u.Weapons.Add(new TblWeaponPossession { userId = u.Data.userId, weaponId = weaponId! });
        return null;
    }

    string? DebugClearChapter(User u, int scenarioId, int chapterId)
    {
        if (scenarioId <= 0 || chapterId <= 0) return BadRequest;
        var stageIds = Rows("MstStage").Where(x => Num(x, "scenarioId", 0) == scenarioId && Num(x, "chapterId", 0) == chapterId)
            .Select(x => Num(x, "stageId", 0)).ToList();
        if (stageIds.Count == 0) return BadRequest;  // a chapter with no stages
        foreach (int stageId in stageIds) Stage(u, scenarioId, chapterId, stageId).clearFlg = "1";
        return null;
    }

    // The user's row of a stage, made when missing.
    static TblStage Stage(User u, int scenarioId, int chapterId, int stageId)
    {
        var row = u.Stages.Find(x => x.scenarioId == scenarioId && x.chapterId == chapterId && x.stageId == stageId);
        if (row == null) u.Stages.Add(row = new TblStage { userId = u.Data.userId, scenarioId = scenarioId, chapterId = chapterId, stageId = stageId });
        return row;
    }

    // ---- data: <RowClass>.json, {"rows":[...]}: the master data in <resourcesDir>/Master, the shop and gacha rows in DataDir ----

    // The shop and gacha rows: this project's Mst*.json files, copied beside the program.
    static readonly string DataDir = AppContext.BaseDirectory;

    List<JsonObject> Rows(string rowClass, string? dir = null)
    {
        string file = System.IO.Path.Combine(dir ?? System.IO.Path.Combine(resourcesDir, "Master"), rowClass + ".json");
        var rows = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file))?["rows"] as JsonArray : null;
        return rows?.OfType<JsonObject>().ToList() ?? new List<JsonObject>();
    }

    int NeedCoin(string levelUpTblId, int level) =>
        Num(Rows("MstLevelUp").Find(x => Txt(x, "levelUpTblId") == levelUpTblId && Num(x, "nowLevel", 0) == level), "needCoin", level * 100);

    // A shop row with level = the user's level of that weapon, 0 when not held (WeaponContent reads it so).
    static JsonObject WithLevel(JsonObject row, User u)
    {
        var copy = row.DeepClone().AsObject();
        copy["level"] = u.Weapons.Find(w => w.weaponId == Txt(row, "weaponId"))?.level ?? 0;
        return copy;
    }

    // ---- small parsers ----

    static string Txt(JsonObject? row, string key) => row?[key]?.ToString() ?? "";

    static int Num(JsonObject? row, string key, int fallback) =>
        double.TryParse(Txt(row, key), System.Globalization.CultureInfo.InvariantCulture, out double v) ? (int)v : fallback;

    // Form values are ToString() texts: "3", "1.5" (a float), "True".
    static int Int(string? s) =>
        double.TryParse(s, System.Globalization.CultureInfo.InvariantCulture, out double v) ? (int)v : Flag(s) ? 1 : 0;

    static bool Flag(string? s) => s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
}

sealed record Playing(int Scenario, int Chapter, int Stage, string? Chara);

sealed class User
{
    public TblUser Data = new();
    public List<TblWeaponPossession> Weapons = new();
    public List<TblCharaPossession> Charas = new();
    public List<TblCharaReinforce> Reinforces = new();
    public List<TblStage> Stages = new();
    public List<TblDefeatedEnemy> Enemies = new();
    public Playing? Playing;
}

// The rows the client reads, with the field names of src/Tbl*.cs (fields only the client reads are never set here).
#pragma warning disable CS0649
sealed class TblUser
{
    public string userId = "", authPass = "";
    public int purchaseDia, freeDia, coin, stamina;
    public DateTime lastHealStamina = DateTime.Now;
    public int nextHealSeconds;
    public DateTime lastWatchAds = DateTime.Now;
    public int nextAdsSeconds, totalConsumeStamina, totalGetCoin, totalDefeatEnemy, totalCreateWeapon;
}

sealed class TblWeaponPossession { public string userId = "", weaponId = ""; public int level = 1, exLevel = 1; }
sealed class TblCharaPossession { public string userId = "", charaId = ""; public int exp, usedCount, deadCount, wonCount; }
sealed class TblCharaReinforce { public string userId = "", charaId = "", reinforceId = ""; public int level, exLevel; }
sealed class TblStage { public string userId = ""; public int scenarioId, chapterId, stageId; public string clearFlg = "0", mission1 = "0", mission2 = "0", mission3 = "0"; }
sealed class TblDefeatedEnemy { public string userId = "", enemyId = ""; public int defeatedCount; }

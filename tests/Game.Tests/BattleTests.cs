// Battle and story jobs (J7-J10). The Game and Scenario scenes and the battle prefabs are not
// written: the objects their scripts look up are built here as the scene and prefabs would hold them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static MenuWorld;

/// <summary>
/// Builds the Game and Scenario scenes' objects and the battle prefabs in memory, then drives whole
/// battles and story scenes frame by frame and checks game state, saved PlayerPrefs and the form
/// fields of the requests sent. BuildGame and BuildScenario are hooked onto
/// SceneManager.sceneChanged by Load, so they run when the scene change reports the scene loaded,
/// and BuildGame builds the prefabs first. Play stores the stage, loadout and weapon levels, sends
/// or skips the stage-start request, then opens the Game scene and waits until the first weapon
/// button is enabled. Requests reach a shared static list through UnityWebRequest.exchanged; Play
/// clears it and Sent picks the newest by action id. Bite and Shoot drop attack prefabs on a unit
/// with their damage set, and the tests then step frames to let them land.
/// </summary>
public class BattleTests
{
    // ---- the Game scene and its prefabs ----

    static int parts;

    /// <summary>A part of a prefab: a child placeholder (an asset, like its parent).</summary>
    static GameObject Part(Transform prefab, string name)
    {
        // A child of that name is reused, so calling Part again for the same prefab adds no second
        // placeholder.
        var part = prefab.Find(name)?.gameObject;
        if (part == null) {
            // Each new placeholder gets its own number, and so its own path; Unit's early return
            // shows that a path loads the same object again, so a shared path would hand back a
            // part already used.
            part = Resources.Load<GameObject>("Parts/" + ++parts);
            part.name = name;
            part.transform.SetParent(prefab, false);
        }
        return part;
    }

    /// <summary>Fills the empty fields the inspector shows (public or [SerializeField]) with UI parts.</summary>
    static void Fill(Component c, GameScene game, bool asset)
    {
        // c must derive from MonoBehaviour, since the walk stops only at that type; DeclaredOnly
        // on each level reaches the private fields of every base class between.
        for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                // Fields already holding a value are left alone, as are fields the inspector would
                // not show: non-public ones without SerializeField, and any marked NonSerialized.
                if (f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(System.NonSerializedAttribute))) continue;
                // Prefab fields get asset placeholders through Part; scene fields get children
                // through Child.
                GameObject P(string n) => asset ? Part(c.transform, n) : Child(c.transform, n);
                // The field type picks the value: a field x of Image[] gets children x0, x1 and
                // x2, each with a new Image; Component types are added only from UnityEngine
                // namespaces, so fields of game scripts and other types stay null and are not set.
                object v = f.FieldType == typeof(GameObject) ? P(f.Name)
                    : f.FieldType == typeof(Image[]) ? Enumerable.Range(0, 3).Select(i => P(f.Name + i).AddComponent<Image>()).ToArray()
                    : f.FieldType == typeof(Sprite[]) ? new[] { new Sprite(), new Sprite(), new Sprite() }
                    : f.FieldType == typeof(GameScene) ? game
                    : typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.Namespace?.StartsWith("UnityEngine") == true ? P(f.Name).AddComponent(f.FieldType)
                    : null;
                if (v != null) f.SetValue(c, v);
            }
        }
    }

    /// <summary>A unit prefab: sprite, animator, box collider, tag, the script and its child points.</summary>
    static T Unit<T>(string path, string tag, params string[] points) where T : Component
    {
        var go = Resources.Load<GameObject>(path);
        // A prefab already given its script is returned as it is, so Prefabs can run on every Game
        // load without adding components twice.
        if (go.GetComponent<T>() != null) return go.GetComponent<T>();
        go.tag = tag;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<BoxCollider2D>();
        foreach (var p in points) Part(go.transform, p);
        return go.AddComponent<T>();
    }

    static GameObject Point(Component unit, string name) { return unit.transform.Find(name).gameObject; }

    /// <summary>A bullet or enemy attack prefab: a small box with its script and hit effect.</summary>
    static void Shot(string path, string tag, System.Type script)
    {
        var go = Resources.Load<GameObject>(path);
        go.tag = tag;
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        // GetField without binding flags finds only public fields, so each script passed must
        // declare hitEffect public.
        script.GetField("hitEffect").SetValue(go.AddComponent(script), Resources.Load<GameObject>(GameDefine.EFFECT_HIT));
    }

    static void Prefabs()
    {
        var mst = World.Common.mstData;
        // Jacks needs two more shot points than the points both heroes share.
        var jacks = Unit<GameCharacterJacks>("Game/Character/MainCharacter/001", "GameMainCharacter", "DeadlyShadow", "ShotPoint", "SecondShotPoint", "ThirdShotPoint");
        jacks.secondShotPoint = Point(jacks, "SecondShotPoint");
        jacks.thirdShotPoint = Point(jacks, "ThirdShotPoint");
        foreach (var hero in new GameMainCharacterBase[] { jacks, Unit<GameCharacterPetro>("Game/Character/MainCharacter/002", "GameMainCharacter", "DeadlyShadow", "ShotPoint") }) {
            hero.deadlyShadow = Point(hero, "DeadlyShadow");
            hero.shotPoint = Point(hero, "ShotPoint");
        }
        foreach (var soldier in new GameSoldier[] {
            Unit<GameSoldier>("Game/Character/Soldier/Soldier", "GameSoldier", "RefPoint", "Body"),
            Unit<GameSoldierShotgun>("Game/Character/Soldier/SoldierShotgun", "GameSoldier", "RefPoint", "Body") }) {
            soldier.refPoint = Point(soldier, "RefPoint");
            soldier.soldierObj = Point(soldier, "Body").AddComponent<SpriteRenderer>();
        }
        foreach (var weapon in mst.mstWeapon) {
            var gun = Resources.Load<GameObject>("Game/Weapon/" + weapon.weaponId);
            Part(gun.transform, "RefPoint");
            Part(gun.transform, "ShotPoint");
            foreach (var colour in new[] { "Red", "Blue", "Yellow" }) {
                Resources.Load<RuntimeAnimatorController>("Game/Character/Soldier/Soldier" + colour + "_" + weapon.animatorId);
            }
        }
        var effect = Resources.Load<GameObject>(GameDefine.PATH_TO_EFFECT_SOLDIER);
        effect.AddComponent<EffectController>().animator = effect.AddComponent<Animator>();
        // The first two rows of mstCharacter give two bullet kinds each, joined by the four Normal
        // kinds.
        foreach (var bullet in mst.mstCharacter.Take(2).SelectMany(c => new[] { c.bulletKind1, c.bulletKind2 }).Concat(new[] { "Normal", "Normal_Red", "Normal_Blue", "Normal_Yellow" })) {
            Shot("Game/Character/Bullet/" + bullet, GameDefine.TAG_GAME_CHARACTER_BULLET, typeof(GameBullet));
        }
        // Attack kinds come from each normal enemy and both attacks of each boss; "-" entries are
        // skipped and Distinct builds each prefab once.
        foreach (var kind in mst.mstEnemy.Select(e => e.attackKind).Concat(mst.mstEnemyBoss.SelectMany(e => new[] { e.attackKind1, e.attackKind2 })).Where(k => k != "-").Distinct()) {
            // Bite, Chain and Scratch become enemy attacks with GameEnemyAttack; every other kind
            // becomes an enemy bullet with GameEnemyBullet.
            bool melee = new[] { "Bite", "Chain", "Scratch" }.Contains(kind);
            Shot("Game/Enemy/AttackEffect/" + kind, melee ? GameDefine.TAG_GAME_ENEMY_ATTACK : GameDefine.TAG_GAME_ENEMY_BULLET, melee ? typeof(GameEnemyAttack) : typeof(GameEnemyBullet));
        }
        foreach (var enemy in new GameEnemyBase[] {
            Unit<GameEnemySoldier>("Game/Enemy/Normal/Soldier", "GameEnemy", "ShotPoint"),
            Unit<GameEnemyWolf>("Game/Enemy/Normal/Wolf", "GameEnemy", "ShotPoint"),
            Unit<GameEnemyBat>("Game/Enemy/Normal/Bat", "GameEnemy", "ShotPoint"),
            Unit<GameEnemyBossAmudoa>("Game/Enemy/Boss/Amudoa", "GameEnemyBoss", "ShotPoint"),
            Unit<GameEnemyBossBarchof>("Game/Enemy/Boss/Barchof", "GameEnemyBoss", "ShotPoint"),
            Unit<GameEnemyMoss>("Game/Enemy/Normal/Moss", "GameEnemy", "ShotPoint"),
            Unit<GameEnemyBossPetro>("Game/Enemy/Boss/Petro", "GameEnemyBoss", "ShotPoint"),
            Unit<GameEnemyBossShiruto>("Game/Enemy/Boss/Shiruto", "GameEnemyBoss", "ShotPoint"),
            Unit<GameEnemyBossFrog>("Game/Enemy/Boss/Frog", "GameEnemyBoss", "ShotPoint", "TongueMiddle", "TongueTip") }) {
            enemy.shotPoint = Point(enemy, "ShotPoint");
        }
        var frog = Resources.Load<GameObject>("Game/Enemy/Boss/Frog").GetComponent<GameEnemyBossFrog>();
        frog.tongueMiddle = Point(frog, "TongueMiddle");
        frog.tongueMiddle.AddComponent<SpriteRenderer>();
        frog.tongueTip = Point(frog, "TongueTip");
        frog.tongueTip.AddComponent<SpriteRenderer>();
        frog.tongueTip.AddComponent<GameEnemyAttackNoDuration>();
        Resources.Load<GameObject>("Game/Tutorial/Finger").AddComponent<TutorialFinger>();
        // The weapon button prefab gets asset parts, and no GameScene, since game is null here.
        Fill(Resources.Load<GameObject>(GameDefine.BUTTON_WEAPON).AddComponent<GameWeaponButton>(), null, true);
    }

    /// <summary>The Game scene's objects that GameScene and its parts look up.</summary>
    static void BuildGame(string scene, bool loaded)
    {
        // Called for every scene notification; only the Game scene's loaded one builds anything.
        if (scene != "Game" || !loaded) return;
        Prefabs();
        var game = World.Script<GameScene>();
        var camera = Add<Camera>(game.transform, "Main Camera");
        camera.tag = "MainCamera";
        game.mainCamera = camera.gameObject.AddComponent<GameMainCamera>();
        game.background = Add<SpriteRenderer>(game.transform, "Background").gameObject.AddComponent<GameBackground>();
        game.background.floor = Add<SpriteRenderer>(game.background.transform, "Floor");
        // The Button sits on the child PauseButtonTap; pauseButton is the PauseButton object above
        // it, the one GamePauseButton goes on.
        game.pauseButton = Add<Button>(game.transform, "PauseButton/PauseButtonTap").transform.parent.gameObject;
        game.pauseButton.AddComponent<GamePauseButton>().gameScene = game;
        game.gameCharacterIcon = Add<GameCharacterIcon>(game.transform, "CharacterIcon");
        game.gameCharacterIcon.gameObject.AddComponent<Image>();
        game.gameCharacterIcon.gameObject.AddComponent<Button>();
        game.gameResult = Add<GameResult>(game.transform, "Result");
        game.gameTutorialController = Add<GameTutorialController>(game.transform, "Tutorial");
        // Fill runs after the fields set by hand above, which it then leaves as they are, and sets
        // GameScene fields to game.
        Fill(game, game, false);
        // Copied after Fill(game, ...) has had the chance to fill gridLayoutWeaponButton, and
        // before the tutorial controller's own Fill, which leaves a non-null weaponButton alone.
        game.gameTutorialController.weaponButton = game.gridLayoutWeaponButton;
        // The parts are filled after the scene script, so their GameScene fields get game.
        foreach (Component part in new Component[] { game.gameCharacterIcon, game.gameResult, game.gameTutorialController }) Fill(part, game, false);
    }

    /// <summary>The Scenario scene's objects that ScenarioMain looks up, and its character portraits.</summary>
    static void BuildScenario(string scene, bool loaded)
    {
        if (scene != "Scenario" || !loaded) return;
        var main = World.Script<ScenarioMain>();
        var shake = Add<ShakeObject>(main.transform, "ShakeObject").transform;
        Add<Text>(shake, "TextBoard/NameText");
        Add<Text>(shake, "TextBoard/ScenarioText").rectTransform.sizeDelta = new Vector2(600, 300);
        shake.Find("TextBoard/ScenarioText").gameObject.AddComponent<HyphenationJpn>();
        foreach (var name in new[] { "CharacterParent", "LeftInstantiatePoint", "RightInstantiatePoint", "LeftTalkingPoint", "RightTalkingPoint" }) Child(shake, name);
        // Three images: BackgroundImage, BackgroundImage1 and BackgroundImage2.
        foreach (var name in new[] { "", "1", "2" }) Add<Image>(shake, "BackgroundParent/BackgroundImage" + name);
        Set(main, "ShakeObject", shake.gameObject);
        // Nine portrait prefabs, Scenario/Character1 to Character9, each with an Image, a Head
        // child holding an Image and a CharacterHead with two face sprites, and a SweatImage under
        // the head.
        Set(main, "characterPrefab", Enumerable.Range(1, 9).Select(i => {
            var portrait = Resources.Load<GameObject>("Scenario/Character" + i);
            portrait.AddComponent<Image>();
            var head = Part(portrait.transform, "Head");
            head.AddComponent<Image>();
            Set(head.AddComponent<CharacterHead>(), "characterFace", new[] { new Sprite(), new Sprite() });
            Part(head.transform, "SweatImage").AddComponent<Image>();
            return portrait;
        }).ToArray());
    }

    /// <summary>
    /// Record runs inside the request's thread-pool task, so every read and write of the list takes
    /// its lock.
    /// </summary>
    static readonly List<Dictionary<string, string>> requests = new List<Dictionary<string, string>>();

    static void Record(string url, IReadOnlyList<KeyValuePair<string, string>> form, string body)
    {
        // Only the form is kept, as a dictionary by field name; the url and the reply body are
        // dropped.
        lock (requests) requests.Add(form.ToDictionary(f => f.Key, f => f.Value));
    }

    /// <summary>The newest request of the action that reached the server stand-in.</summary>
    static Dictionary<string, string> Sent(int action)
    {
        // Every recorded request must carry an action_id field, or the lookup throws; with no
        // match the result is null, which ClearKinds checks for action 12.
        lock (requests) return requests.LastOrDefault(f => f["action_id"] == action.ToString());
    }

    static CommonParameters Player { get { return World.Common.commonParameters; } }

    /// <summary>Runs frames until the scene change asked for has started.</summary>
    static void ChangesTo(CommonDefine.SCENE_NAME scene)
    {
        // The test fails if the scene never changes within RunUntil's limit.
        Assert.True(Engine.RunUntil(() => Player.nowScene == scene), "never left for " + scene);
    }

    /// <summary>Opens a scene of the game with its objects built, as the scene holds them.</summary>
    static void Load(CommonDefine.SCENE_NAME scene, System.Action<string, bool> build)
    {
        // The handler is added just for this load and removed in finally, so it runs for this
        // scene change only, even when RunTo throws, and repeated loads never stack handlers.
        SceneManager.sceneChanged += build;
        try {
            World.Common.sceneChangeManager.StartSceneChange(scene);
            World.RunTo(scene.ToString());
        } finally {
            SceneManager.sceneChanged -= build;
        }
    }

    /// <summary>A registered player holding the loadout's weapons (at the levels given), with the main
    /// character given, starts the saved stage, as the stage decision does: the stage-start request, then the Game scene.</summary>
    static GameScene Play(int scenario, int chapter, int stage, string loadout = "01001,-1,-1", int level = 1, int exLevel = 1, bool tutorial = false)
    {
        Open();
        // Removing before adding keeps a single Record handler however many times Play runs in a
        // process.
        UnityEngine.Networking.UnityWebRequest.exchanged -= Record;
        UnityEngine.Networking.UnityWebRequest.exchanged += Record;
        // Cleared so Sent sees only this play's requests.
        lock (requests) requests.Clear();
        PlayerPrefs.SetInt("LastScenarioNumber", scenario);
        PlayerPrefs.SetInt("LastChapterNumber", chapter);
        PlayerPrefs.SetInt("LastStageNumber", stage);
        PlayerPrefs.SetString("WeaponEdit1", loadout);
        PlayerPrefs.SetString("LastMainCharacterId", "001");
        // Weapons of the loadout not yet held are added, and "-1" slots skipped: "01001,02001,-1"
        // adds 02001 when the player lacks it.
        foreach (var id in loadout.Split(',').Where(id => id != "-1" && !Player.userWeapon.Exists(w => w.weaponId == id))) {
            Player.userWeapon.Add(new TblWeaponPossession { weaponId = id });
        }
        // The player must hold 01001 exactly once, or Single throws; only that weapon's levels are
        // set.
        Player.userWeapon.Single(w => w.weaponId == "01001").level = level;
        Player.userWeapon.Single(w => w.weaponId == "01001").exLevel = exLevel;
        var start = new StartStageAPIData();
        start.SetRequest("scenarioId", scenario);
        start.SetRequest("chapterId", chapter);
        start.SetRequest("stageId", stage);
        start.SetRequest("charaId", "001");
        // started begins equal to tutorial: a tutorial play sends no stage-start request and the
        // wait ends at once, while any other waits for a reply whose result is true.
        bool started = Player.isTutorialTarget = tutorial;
        if (!tutorial) World.Script<MenuScene>().PostWebRequest<StartStageAPIData.Response>(start, res => started = res.result);
        Assert.True(Engine.RunUntil(() => started));
        Load(CommonDefine.SCENE_NAME.Game, BuildGame);
        var game = World.Script<GameScene>();
        // The battle counts as begun once the first weapon button is enabled.
        Assert.True(Engine.RunUntil(() => game.gameWeaponButtons[0].weaponButton.enabled), "the battle never began");
        return game;
    }

    /// <summary>An enemy attack landing on the unit.</summary>
    static void Bite(Component unit, float damage)
    {
        // Bite is a melee attack built in Prefabs, so it carries GameEnemyAttack; it is placed on
        // the unit's position.
        var bite = Object.Instantiate(Resources.Load<GameObject>("Game/Enemy/AttackEffect/Bite"), unit.transform.position, Quaternion.identity).GetComponent<GameEnemyAttack>();
        bite.damageVolume = damage;
        bite.duration = 0.5f;
    }

    /// <summary>A soldier's bullet reaching the enemy.</summary>
    static GameBullet Shoot(Component enemy, float damage, float throughCount = 1)
    {
        // The Normal bullet is placed on the enemy's position, with its damage and the number of
        // hits it may pierce.
        var bullet = Object.Instantiate(Resources.Load<GameObject>("Game/Character/Bullet/Normal"), enemy.transform.position, Quaternion.identity).GetComponent<GameBullet>();
        bullet.damageVolume = damage;
        bullet.throughCount = throughCount;
        bullet.weaponId = "01001";
        bullet.range = 1;
        return bullet;
    }

    /// <summary>The hero falls to an enemy attack; the continue popup follows.</summary>
    static void Fall(GameScene game)
    {
        // The damage equals all the hero's hp.
        Bite(game.mainCharacter, game.mainCharacter.hp);
        // Popups are instantiated, so the stub's Clone adds "(Clone)" to the prefab name.
        Assert.True(Engine.RunUntil(() => World.Popup?.name == PopupDefine.POPUP_GAME_CONTINUE + "(Clone)"), "no continue offered");
    }

    static bool Running(GameScene game) { return game.state == GameDefine.STATE_GAME_SCENE.StateStart; }

    [Fact]
    public void J7_PlayAStage()
    {
        var game = Play(1, 1, 1);
        var res = game.gameResources;
        // Stage 1-1-1, clear kind 0.
        Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { res.mstStage.scenarioId, res.mstStage.chapterId, res.mstStage.stageId, res.mstStage.clearKind });
        Assert.Equal("001", res.characterId);
        Assert.IsType<GameCharacterJacks>(game.mainCharacter);
        Assert.Equal(new[] { "01001" }, res.weaponIds);
        Assert.Equal(5, game.enemyNum);
        var button = game.gameWeaponButtons[0];
        Assert.Equal("50P", button.textCost.text);
        // Cost starts below the 50 shown and grows as frames run.
        Assert.True(Engine.RunUntil(() => game.cost >= 50));
        button.TapButton();
        var soldier = game.gameSoldiers[0];
        Assert.Equal(300, soldier.hp);
        Assert.True(button.isCoolTime);
        Assert.True(game.cost < 50);

        // Soldiers level up and the special attack fires whenever they can, until the stage ends.
        Assert.True(Engine.RunUntil(() => {
            button.TapButton();
            game.gameCharacterIcon.TapButton();
            return game.state == GameDefine.STATE_GAME_SCENE.StateGameClear || game.state == GameDefine.STATE_GAME_SCENE.StateGameOver;
        }, 60 * 150));
        Assert.Equal(GameDefine.STATE_GAME_SCENE.StateGameClear, game.state);
        Assert.Equal(0, game.enemyNum);
        Assert.True(PlayerPrefs.GetInt("specialCount") > 0);
        Assert.Equal(1, PlayerPrefs.GetInt("clearFlg"));
        // Entries "id,count" are split on '|' and sorted for comparison: two 00101, two 00201 and
        // one 00301, five in all, as enemyNum began.
        Assert.Equal(new[] { "00101,2", "00201,2", "00301,1" }, PlayerPrefs.GetString("enemyInfo").Split('|').OrderBy(e => e));
        var weapons = PlayerPrefs.GetString("weaponInfo").Split('|').Select(w => w.Split(',')).ToList();
        // The second fields of weaponInfo entries add up to 5, and 01001's third field is above
        // zero.
        Assert.Equal(5, weapons.Sum(w => int.Parse(w[1])));
        Assert.True(int.Parse(weapons.Single(w => w[0] == "01001")[2]) > 0);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J8_PauseContinueRetire()
    {
        var game = Play(1, 1, 1);
        var hero = game.mainCharacter;
        game.pauseButton.GetComponent<GamePauseButton>().TapButton();
        float x = hero.transform.position.x;
        Engine.Run(1);
        Assert.Equal(GameDefine.STATE_GAME_SCENE.StatePause, game.state);
        // While paused, a frame leaves the hero where it was.
        Assert.Equal(x, hero.transform.position.x);
        World.Popup.TapButton("OK");
        Engine.Run(1);
        // After OK the state is StateStart again and the hero has moved on in x.
        Assert.True(Running(game) && hero.transform.position.x > x);

        // A pause in the middle of the enemy soldier's burst: it fires again after the resume.
        Assert.True(Engine.RunUntil(() => Engine.LiveBehaviours().OfType<GameEnemyBullet>().Any()));
        game.pauseButton.GetComponent<GamePauseButton>().TapButton();
        Engine.Run(1);
        var fired = Engine.LiveBehaviours().OfType<GameEnemyBullet>().ToList();
        World.Popup.TapButton("OK");
        // Except(fired) keeps only bullets made after the resume, and 60 frames are allowed.
        Assert.True(Engine.RunUntil(() => Engine.LiveBehaviours().OfType<GameEnemyBullet>().Except(fired).Any(), 60), "no attack after the resume");

        // Continue with dia: the server takes one and the hero comes back where it fell.
        Fall(game);
        Assert.Equal(GameDefine.STATE_GAME_SCENE.StateGameOver, game.state);
        int dia = Player.userData.freeDia;
        World.Popup.TapButton("DIA");
        Assert.True(Engine.RunUntil(() => Running(game)));
        // The dia continue sends action 13.
        Assert.NotNull(Sent(13));
        Assert.Equal(dia - 1, Player.userData.freeDia);
        // A new hero object replaces the fallen one, at full hp.
        Assert.NotSame(hero, game.mainCharacter);
        Assert.Equal(hero.hpMax, game.mainCharacter.hp);

        // Continue after an ad: no request, the hero comes back all the same.
        Engine.Run(3.5f);
        Fall(game);
        World.Popup.TapButton("ADS");
        World.Popup.TapButton("OK");
        Assert.True(Running(game));
        // The ad continue leaves freeDia as the dia continue left it.
        Assert.Equal(dia - 1, Player.userData.freeDia);

        // Retire from the pause popup: the stage-end report, then the menu.
        game.pauseButton.GetComponent<GamePauseButton>().TapButton();
        World.Popup.TapButton("CANCEL");
        ChangesTo(CommonDefine.SCENE_NAME.MenuCommon);
        var report = Sent(12);
        // Two continues, dia and ad, and no mission met.
        Assert.Equal(new[] { "0", "0", "0", "0", "2" }, new[] { "clearFlg", "mission1", "mission2", "mission3", "continueCount" }.Select(k => report[k]));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J9_StageResult()
    {
        // Cleared so the banner check below sees only what this play set.
        IMobileSdkAdsUnityPlugin.visibility.Clear();
        // Stage 2-1-1 has its own character (002), not held yet: it plays, not the main character (001)
        var game = Play(2, 1, 1);
        Assert.Equal("002", game.gameResources.characterId);
        int coin = Player.userData.coin;
        // A soldier, once clear of the hero, falls and is hit again while down: its weapon counts one lost
        game.cost = 50;
        game.gameWeaponButtons[0].TapButton();
        var soldier = game.gameSoldiers[0];
        // Waits until the soldier is more than one unit ahead of the hero.
        Assert.True(Engine.RunUntil(() => soldier.transform.position.x > game.mainCharacter.transform.position.x + 1));
        Bite(soldier, soldier.hp);
        Engine.Step();
        // The second bite lands a frame after the soldier fell; the report's weaponInfo then shows
        // 01001 as "01001,0,0,1".
        Bite(soldier, 1);
        Engine.Step();
        game.GameClear();
        var result = game.gameResult;
        Assert.True(Engine.RunUntil(() => result.nextButton.gameObject.activeSelf));
        Assert.False(IMobileSdkAdsUnityPlugin.visibility[Player.adsId]);  // the banner is hidden
        // The result shows +1,000 exp and +200 coin before the ad.
        Assert.Equal(new[] { "+1,000", "+200" }, new[] { result.textExp2.text, result.textCoin2.text });
        Assert.True(result.rewardButton.gameObject.activeSelf);

        // The reward ad doubles the reward; the report says so and the server's reply is applied.
        result.OnTapAds();
        World.Popup.TapButton("OK");
        Assert.False(result.rewardButton.gameObject.activeSelf);
        result.OnTapNext();
        ChangesTo(CommonDefine.SCENE_NAME.Scenario);
        var report = Sent(12);
        Assert.Equal(new[] { "1", "1", "1", "1", "0", "True", "01001,0,0,1|04005,1,0,0", "00201,1" },
            new[] { "clearFlg", "mission1", "mission2", "mission3", "continueCount", "adsFlg", "weaponInfo", "enemyInfo" }.Select(k => report[k]));
        // The coin grows by 400, twice the 200 shown.
        Assert.Equal(coin + 400, Player.userData.coin);
        // The player now holds the character that played, with the stage's exp; the main one gets none
        Assert.Equal((2000, 0), (Player.userCharaPossession.Single(c => c.charaId == "002").exp, Player.userCharaPossession.Single(c => c.charaId == "001").exp));
        var cleared = Player.userStage.Single(st => st.scenarioId == 2 && st.chapterId == 1 && st.stageId == 1);
        Assert.Equal(new[] { "1", "1", "1", "1" }, new[] { cleared.clearFlg, cleared.mission1, cleared.mission2, cleared.mission3 });
        // PlayerPrefs clearFlg reads 0 once the scene has moved on, where J7 reads 1 right after
        // the clear.
        Assert.Equal(0, PlayerPrefs.GetInt("clearFlg"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Taps through a story scene until it moves on, keeping each line shown as "name:text".</summary>
    static List<string> Talks(CommonDefine.SCENE_NAME next)
    {
        var board = GameObject.Find("ShakeObject").transform;
        var name = board.Find("TextBoard/NameText").GetComponent<Text>();
        var text = board.Find("TextBoard/ScenarioText").GetComponent<Text>();
        var talks = new List<string>();
        Assert.True(Engine.RunUntil(() => {
            // A line is kept when the text is not empty and is not the end of the last kept line,
            // so a line shown over several frames is kept once; each kept line is tapped past.
            if (text.text != "" && (talks.Count == 0 || !talks[talks.Count - 1].EndsWith(text.text))) {
                talks.Add(name.text + ":" + text.text);
                Input.Tap();
            }
            return Player.nowScene == next;
        }, 3000));
        return talks;
    }

    [Fact]
    public void J10_StoryBeforeTheStage()
    {
        Open();
        Load(CommonDefine.SCENE_NAME.Scenario, BuildScenario);
        var talks = Talks(CommonDefine.SCENE_NAME.Game);

        // Expected lines are the mstScenario rows with talkingId 11011 and actionId 1.
        var rows = World.Common.mstData.mstScenario.Where(r => r.talkingId == 11011 && r.actionId == 1).Select(r => r.text);
        Assert.Equal(new[] { "ジャックス", "ペトロ", "？？？", "ジャックス" }, talks.Select(t => t.Split(':')[0]));
        // Line breaks are removed before comparing, since the shown text has breaks added.
        Assert.Equal(rows, talks.Select(t => t.Split(':')[1].Replace("\n", "")));
        // At least one line was broken.
        Assert.Contains(talks, t => t.Contains("\n"));
        // No line after a break starts with any of the listed punctuation marks.
        Assert.DoesNotContain(talks, t => t.Split('\n').Skip(1).Any(line => "。、！？」ー―".Contains(line[0])));
        var portraits = GameObject.Find("ShakeObject").transform.Find("CharacterParent");
        // The portraits under CharacterParent are named 002 then 001.
        Assert.Equal(new[] { "002", "001" }, portraits.Cast<Transform>().Select(p => p.name));
        // The first portrait's red channel is 0.5 and the second's is 1.
        Assert.Equal(new[] { 0.5f, 1f }, portraits.Cast<Transform>().Select(p => p.GetComponent<Image>().color.r));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J10_StoryAfterTheStageSkipsToTheMenu()
    {
        Open();
        // gameEndFlag is set before the load; the skip below must then lead to MenuCommon.
        Player.gameEndFlag = true;
        Load(CommonDefine.SCENE_NAME.Scenario, BuildScenario);
        var skip = Add<SkipButton>(GameObject.Find("ShakeObject").transform, "SkipButton");
        Set(skip, "scenarioMainObj", World.Script<ScenarioMain>().gameObject);
        Assert.True(Engine.RunUntil(() => GameObject.Find("TextBoard/ScenarioText").GetComponent<Text>().text != ""));
        Assert.StartsWith("片付いたな", GameObject.Find("TextBoard/ScenarioText").GetComponent<Text>().text);
        // StageStart changes the scene at once: the check follows with no frame run.
        skip.StageStart();
        Assert.Equal(CommonDefine.SCENE_NAME.MenuCommon, Player.nowScene);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Soldier stats by weapon level (3% a level, 130% from level 10) and extra level (8% a level);
    /// cost and cool time by level (3% a level, no cap); levelOffset gives the next level's values.</summary>
    [Theory]
    [InlineData(1, 1, 0, 300f, 1.5f, 50, 3f)]
    [InlineData(9, 1, 0, 372f, 1.2097f, 40, 2.4194f)]
    [InlineData(9, 1, 1, 390f, 1.1538f, 39, 2.3622f)]
    [InlineData(30, 6, 0, 546f, 1.1538f, 26, 1.6043f)]
    public void WeaponLevelRules(int level, int exLevel, int offset, float hp, float reload, int cost, float coolTime)
    {
        // Level 9, extra 1: 300 * (1 + 0.03 * 8) = 372 hp, 1.5 / 1.24 = 1.2097 reload, 50 / 1.24 =
        // 40.3, cut to 40, cost, and 3 / 1.24 = 2.4194 cool time; offset 1 turns this into level
        // 10, where the stats use 1.3 (390 hp, 1.1538 reload) but cost uses 1.27 (39, 2.3622).
        // Level 30, extra 6: 390 * (1 + 0.08 * 5) = 546 hp, and 50 / 1.87 = 26.7, cut to 26.
        var weapon = new MstWeapon { hp = 300, attack = 15, reloadInterval = 1.5f, cost = 50, coolTime = 3 };
        var held = new TblWeaponPossession { level = level, exLevel = exLevel };
        CommonFunction.GetSoldierParameter_ByWeaponLevel(weapon, held, out float h, out float a, out float r, offset);
        CommonFunction.GetWeaponCostAndCoolTime_ByWeaponExLevel(weapon, held, out int c, out float t, offset);
        // Attack is checked as hp / 20, since 15 is 300 / 20 and attack takes the same factors as
        // hp.
        Assert.Equal(new[] { hp, hp / 20, reload, cost, coolTime }, new[] { h, a, r, c, t }, new FloatClose());
    }

    class FloatClose : IEqualityComparer<float>
    {
        /// <summary>
        /// Floats closer than 0.001 count as equal.
        /// </summary>
        public bool Equals(float x, float y) { return System.Math.Abs(x - y) < 0.001f; }
        /// <summary>
        /// Every float hashes alike, so only Equals decides.
        /// </summary>
        public int GetHashCode(float f) { return 0; }
    }

    [Fact]
    public void SoldiersAndButtonsFollowTheWeapons()
    {
        // 01001 trained to level 30, extra level 3; 02001 new, with its suicide-attack bonus in chapter 1-1.
        var game = Play(1, 1, 1, "01001,02001,-1", 30, 3);
        var buttons = game.gameWeaponButtons;
        // 01001 at level 30 costs 26, as in WeaponLevelRules; 02001 costs 100.
        Assert.Equal(new[] { "26P", "100P" }, buttons.Select(b => b.textCost.text));
        game.cost = 1000;
        buttons[0].TapButton();
        buttons[1].TapButton();
        // 1000 - 26 - 100 = 874.
        Assert.Equal(874, game.cost, 3);
        var trained = game.gameSoldiers[0];
        // Level 30, extra 3: 300 * 1.3 * (1 + 0.08 * 2) = 452.4 hp, a twentieth of it as attack,
        // and 1.5 / 1.3 reload.
        Assert.Equal(new[] { 452.4f, 22.62f, 1.5f / 1.3f }, new[] { trained.hp, trained.attack, trained.reloadInterval }, new FloatClose());
        Assert.Equal(new[] { 560f, 64f }, new[] { game.gameSoldiers[1].hp, game.gameSoldiers[1].attack });

        // Cool time by level: the trained weapon's button is back first.
        float tapped = Time.time;
        Assert.True(Engine.RunUntil(() => !buttons[0].isCoolTime));
        // 3 / (1 + 0.03 * 29) = 1.604 seconds of cool time.
        Assert.InRange(Time.time - tapped, 1.58f, 1.65f);
        Assert.True(buttons[1].isCoolTime);

        // Level-ups: a tap on a filled slot heals 30% and adds 10% attack, the attack only ten times.
        trained.hp = 100;
        // Eleven level-up taps, each after its cool time is cut short: hp heals back to its
        // maximum, but attack gains 10% only ten times and the label stops at 10UP.
        for (int i = 0; i < 11; i++) {
            buttons[0].FinishCoolTime();
            buttons[0].TapButton();
        }
        Assert.Equal(452.4f, trained.hp, 3);
        Assert.Equal(22.62f * System.MathF.Pow(1.1f, 10), trained.attack, 2);
        Assert.Equal("10UP", buttons[0].updateCount.text);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Mission 1: no continue; 2: at most one special attack; 3: at most two weapons.</summary>
    [Theory]
    [InlineData("01001,02001,-1", 1, false, "1,1,1")]
    [InlineData("01001,02001,03001", 2, true, "0,0,0")]
    public void Missions(string loadout, int specials, bool continued, string missions)
    {
        var game = Play(1, 1, 1, loadout);
        for (int i = 0; i < specials; i++) {
            // A full gauge makes the special ready; after the tap the test waits for StateStart
            // again.
            game.deadlyTimeCount = game.deadlyTime;
            Engine.Step();
            game.gameCharacterIcon.TapButton();
            Assert.True(Engine.RunUntil(() => Running(game)));
        }
        if (continued) {
            Fall(game);
            World.Popup.TapButton("ADS");
            World.Popup.TapButton("OK");
        }
        game.GameClear();
        Assert.Equal(missions, string.Join(",", new[] { "mission1", "mission2", "mission3" }.Select(PlayerPrefs.GetInt)));
        Assert.Equal(specials, PlayerPrefs.GetInt("specialCount"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Damage()
    {
        var game = Play(1, 1, 1);
        var hero = game.mainCharacter;
        // A knockback comes each time the damage taken adds up to a fifth of the hero's hp.
        Bite(hero, 100);
        Engine.Step();
        Assert.Equal(1100f, hero.hp);
        Assert.NotEqual(GameDefine.STATE_CHARACTER.StateDamage, hero.state);
        // 250 taken in all passes 240, so the hero is knocked back.
        Bite(hero, 150);
        Engine.Step();
        Assert.Equal(GameDefine.STATE_CHARACTER.StateDamage, hero.state);

        // A bullet loses a pierce on each enemy it hits and is gone at none; the enemy falls at 0 hp.
        Assert.True(Engine.RunUntil(() => Engine.LiveBehaviours().OfType<GameEnemyBase>().Any()));
        var enemy = Engine.LiveBehaviours().OfType<GameEnemyBase>().Single();
        float hp = enemy.hp;
        var bullet = Shoot(enemy, 100, 2);
        Engine.Step();
        // The first bullet's pierce count drops from 2 to 1.
        Assert.Equal(new[] { hp - 100, 1f }, new[] { enemy.hp, bullet.throughCount });
        var last = Shoot(enemy, hp);
        Engine.Step();
        // The stub's == counts a destroyed object as null: the spent bullet is gone and the first
        // still exists.
        Assert.True(bullet != null && last == null && enemy.hp <= 0);
        Assert.True(Engine.RunUntil(() => enemy == null));
        Assert.Equal(4, game.enemyNum);
        game.GameClear();
        // 100 + 150 from the two bites.
        Assert.Equal(250f, PlayerPrefs.GetFloat("reveivedDamageCount"));
        Assert.Equal("00101,1", PlayerPrefs.GetString("enemyInfo"));

        // Shiruto jumps back at its first knockback; at the next it strikes the front line and
        // returns once the strike has played out.
        game = Play(3, 1, 1);
        Engine.Step();
        var shiruto = Engine.LiveBehaviours().OfType<GameEnemyBossShiruto>().Single();
        // A third of Shiruto's hp, with a pierce of 2.
        Shoot(shiruto, shiruto.hpMax / 3, 2);   // Petro stands in front of it
        Engine.Run(4f);   // it jumps back 20
        Shoot(shiruto, shiruto.hpMax / 3);
        // Waits for an attack dealing four times Shiruto's attack.
        Assert.True(Engine.RunUntil(() => Engine.LiveBehaviours().OfType<GameEnemyAttack>().Any(a => a.damageVolume == shiruto.attack * 4)));
        float x = shiruto.transform.position.x;
        Engine.Run(0.5f);
        Assert.Equal(x, shiruto.transform.position.x);
        // Shiruto stays still for half a second, then goes back more than 10 units.
        Assert.True(Engine.RunUntil(() => shiruto.transform.position.x > x + 10));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ClearKinds()
    {
        // The tutorial: its own stage, character and weapon; a hint at each step; the stage boss's
        // fall clears it and leads straight to the menu, with no report.
        var game = Play(2, 1, 1, tutorial: true);
        // The tutorial plays its own stage 0-0-0, clear kind 1.
        Assert.Equal(new[] { 0, 0, 0, 1 }, new[] { game.gameResources.mstStage.scenarioId, game.gameResources.mstStage.chapterId, game.gameResources.mstStage.stageId, game.gameResources.mstStage.clearKind });
        Assert.Equal("001", game.gameResources.characterId);
        Assert.True(Engine.RunUntil(() => World.Popup != null));
        World.Popup.TapButton("OK");
        Engine.Step();
        Assert.NotNull(game.gameSoldiers[0]);
        // The hints must come in this order; each popup's text must start with its hint.
        foreach (var hint in new[] { "一般兵はコスト", "メインキャラが攻撃中", "スキルゲージ", "ボスが存在", "自分のHP", "ボスを倒すか" }) {
            if (hint == "ボスが存在") Shoot(game.bossEnemy, 1);   // a first shot at the boss
            if (hint == "自分のHP") {
                // the boss now hits hard, and this hint waits until the hero is hit
                Engine.Run(1f);
                Assert.Null(World.Popup);
                // The boss's attack is 60 before the hero is hit.
                Assert.Equal(60f, game.bossEnemy.attack);
                Bite(game.mainCharacter, 10);
            }
            Assert.True(Engine.RunUntil(() => World.Popup != null), hint);
            Assert.StartsWith(hint, World.PopupText("Text"));
            World.Popup.TapButton("OK");
            Engine.Step();
        }
        Shoot(game.bossEnemy, game.bossEnemy.hp);
        ChangesTo(CommonDefine.SCENE_NAME.MenuCommon);
        // Both prefs are 0, the player leaves the tutorial and no stage-end report is sent.
        Assert.Equal(new[] { 0, 0 }, new[] { PlayerPrefs.GetInt("gameTutorialPlay"), PlayerPrefs.GetInt("clearFlg") });
        Assert.False(Player.isTutorialTarget);
        Assert.Null(Sent(12));

        // All enemies down (clear kind 0): an empty field brings the next enemy at once; the last one clears.
        game = Play(1, 1, 1);
        for (int fallen = 0; fallen < 5; fallen++) {
            Assert.Equal(GameDefine.STATE_GAME_SCENE.StateStart, game.state);
            // The first enemy may take 600 frames, later ones only 2, since an empty field brings
            // the next at once.
            Assert.True(Engine.RunUntil(() => Engine.LiveBehaviours().OfType<GameEnemyBase>().Any(), fallen == 0 ? 600 : 2));
            var enemy = Engine.LiveBehaviours().OfType<GameEnemyBase>().First();
            Shoot(enemy, enemy.hp);
            Assert.True(Engine.RunUntil(() => enemy == null));
        }
        Assert.Equal(GameDefine.STATE_GAME_SCENE.StateGameClear, game.state);

        // Boss down (clear kind 1): only the stage boss's fall clears.
        game = Play(2, 1, 1);
        var bosses = Engine.LiveBehaviours().OfType<GameEnemyBossBase>().ToList();
        // Two bosses, 10902 then 10901; the second is the stage boss, so the first one's fall
        // leaves the battle running.
        Assert.Equal(new[] { "10902", "10901" }, bosses.Select(b => b.enemyId));
        Assert.Same(bosses[1], game.bossEnemy);
        Shoot(bosses[0], bosses[0].hp);
        Assert.True(Engine.RunUntil(() => bosses[0] == null));
        Assert.Equal(GameDefine.STATE_GAME_SCENE.StateStart, game.state);
        Shoot(bosses[1], bosses[1].hp);
        Assert.True(Engine.RunUntil(() => bosses[1] == null));
        Assert.Equal(GameDefine.STATE_GAME_SCENE.StateGameClear, game.state);
        Assert.Empty(Engine.Errors);
    }
}

/*
 * Tests that drive the menu the way a player would. Each test opens the menu with MenuWorld.Open,
 * then taps MenuButton kinds and runs the engine until the touch lock and connection flags clear.
 * It then checks the shown screen, the title texts, the header, PlayerPrefs, loaded scenes and the
 * request forms sent. Params is the shared CommonParameters object that both the taps and the
 * assertions read. Handlers added to SceneManager.sceneChanged or UnityWebRequest.exchanged build
 * screen parts or record traffic, and each test removes its handler before it finishes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;
using Kind = MenuButton.MENU_BUTTON_KIND;

public class MenuTests
{
    /// <summary>
    /// The game-wide parameters the tests both set (stamina, gameEndFlag) and read (cantTouch,
    /// isConnecting, nowScene).
    /// </summary>
    static CommonParameters Params { get { return World.Common.commonParameters; } }

    /// <summary>Taps a button of the kind (on the object given, else on the menu root) and runs until the menu settles.</summary>
    static void Tap(Kind kind, GameObject on = null, int number = 0)
    {
        var button = MenuWorld.Button(kind, on);
        // numberParam is set before the tap because decision buttons read the chosen scenario or
        // chapter number from it.
        button.numberParam = number;
        button.TapButton();
        // RunUntil returns false if the menu never settles; the failure message then lists every
        // error the engine logged.
        Assert.True(Engine.RunUntil(() => !Params.cantTouch && !Params.isConnecting), string.Join("\n", Engine.Errors));
    }

    /// <summary>An object in the menu screen now shown, as its prefab holds it, with the component T.</summary>
    static T OnScreen<T>(string name) where T : Component
    {
        return MenuWorld.Add<T>(GameObject.Find(MenuDefine.MENU_OBJ_SCENE_OBJECTS).transform, name);
    }

    /// <summary>
    /// The menu screen currently shown, as recorded in the menu parameters, so tests can check
    /// where a tap led.
    /// </summary>
    static MenuDefine.MENU_SCENE_NAME Now { get { return MenuWorld.Find.menuParameters.nowScene; } }

    [Fact]
    public void J5_HeaderFooterTitlesAndBack()
    {
        // After opening, the user starts with 100 of 100 stamina, so no heal countdown runs and
        // the clock reads --:--.
        var find = MenuWorld.Open();
        Assert.Equal("50", find.headerDiaText.text);
        Assert.Equal("1,000", find.headerCoinText.text);
        Assert.Equal("100/100", GameObject.Find("StaminaValText").GetComponent<Text>().text);
        Assert.Equal("--:--", GameObject.Find("StaminaTimeText").GetComponent<Text>().text);
        // Two points below the cap. The expected 05:59 fits 2 × 180 s = 6:00 of healing, counted
        // down by one engine step.
        Params.userData.stamina = 98;
        GameObject.Find("StaminaTimeText").GetComponent<MenuStaminaTimeText>().StaminaUpdate();
        Engine.Step();
        Assert.Equal("05:59", GameObject.Find("StaminaTimeText").GetComponent<Text>().text);

        var title = find.menuSceneTitleManager;
        Assert.Equal("ホーム", title.sceneNameTextLong.text);
        // the new screen slides in what its list names; an empty entry comes before a live one
        Transform banner = null;
        // The handler runs on every scene change, but it only acts once MenuOther has finished
        // loading.
        System.Action<string, bool> slides = (scene, loaded) => {
            if (scene != "MenuOther" || !loaded) return;
            var screen = GameObject.Find(MenuDefine.MENU_OBJ_SCENE_OBJECTS).GetComponent<MenuSceneBase>();
            banner = MenuWorld.Child(screen.transform, "Banner").transform;
            banner.localPosition = new Vector3(5, 6, 0);
            // The null entry comes first so the slide must skip it and still move the banner after
            // it.
            screen.toRightObject = new List<Transform> { null, banner };
        };
        UnityEngine.SceneManagement.SceneManager.sceneChanged += slides;
        MenuWorld.Button(Kind.FOOTER_OTHER).TapButton();
        MenuWorld.Button(Kind.FOOTER_SHOP).TapButton();   // during the change: ignored
        // Only cantTouch is awaited here, because this scene change sends no request.
        Assert.True(Engine.RunUntil(() => !Params.cantTouch));
        UnityEngine.SceneManagement.SceneManager.sceneChanged -= slides;
        // The slide leaves the banner where it was placed, so its position after the transition
        // equals its starting position.
        Assert.Equal(new Vector3(5, 6, 0), banner.localPosition);
        Assert.Equal(MenuDefine.MENU_SCENE_NAME.MenuOther, Now);
        // The shop tap made during the change loaded nothing, and the home screen was unloaded
        // when MenuOther replaced it.
        Assert.True(World.Loaded("MenuOther") && !World.Loaded("MenuHome") && !World.Loaded("MenuShop"));
        Assert.Equal("その他", title.sceneNameTextLong.text);
        // Footer-level screens show the long title and no back button.
        Assert.False(title.backButton.activeSelf);

        Tap(Kind.OTHERS_GALLERY);
        Assert.Equal("図鑑", title.sceneNameTextShort.text);
        // Sub-screens switch to the short title text and show the back button.
        Assert.True(title.sceneNameTextShort.enabled && !title.sceneNameTextLong.enabled && title.backButton.activeSelf);

        CommonFunction.ErrorCheck("EC0003");   // a popup is open: taps are ignored
        Tap(Kind.MENU_TITLE_BACK);
        Assert.Equal(MenuDefine.MENU_SCENE_NAME.MenuGallery, Now);
        // Closing the popup releases the block, so the next back tap works.
        World.Popup.TapButton("OK");
        Tap(Kind.MENU_TITLE_BACK);
        Assert.Equal(MenuDefine.MENU_SCENE_NAME.MenuOther, Now);
        // Going back unloads the gallery rather than keeping it under MenuOther.
        Assert.True(World.Loaded("MenuOther") && !World.Loaded("MenuGallery"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J6_ChooseScenarioChapterStageAndStart()
    {
        MenuWorld.Open();
        var sent = new List<Dictionary<string, string>>();
        // Each form is copied into a dictionary under a lock, because the callback can run on
        // another thread.
        System.Action<string, IReadOnlyList<KeyValuePair<string, string>>, string> log = (url, form, body) => { lock (sent) sent.Add(form.ToDictionary(f => f.Key, f => f.Value)); };
        UnityWebRequest.exchanged += log;
        Tap(Kind.HOME_STAGE_SELECT);
        Tap(Kind.HOME_SELECT_SCENARIO);
        // numberParam 2 chooses scenario 2; the chapter decision below passes 1.
        Tap(Kind.HOME_SELECT_SCENARIO_DECISION, null, 2);
        Tap(Kind.HOME_SELECT_CHAPTER);
        Assert.Equal("Chapter", MenuWorld.Find.menuSceneTitleManager.sceneNameTextShort.text);
        Tap(Kind.HOME_SELECT_CHAPTER_DECISION, null, 1);
        Assert.Equal(MenuDefine.MENU_SCENE_NAME.MenuStageSelect, Now);

        var stage = OnScreen<StageButton>("StageButton1");
        stage.stageNumber = 1;
        Params.gameEndFlag = true; // a battle was played earlier
        Tap(Kind.HOME_SELECT_STAGE_DECISION, stage.gameObject);
        UnityWebRequest.exchanged -= log;

        // Single also checks that exactly one start-stage request (action_id 11) was sent.
        var start = sent.Single(f => f["action_id"] == "11");
        Assert.Equal(new[] { "2", "1", "1", "001" }, new[] { start["scenarioId"], start["chapterId"], start["stageId"], start["charaId"] });
        // The choices are saved as scenario 2, chapter 1, stage 1 once the stage starts.
        Assert.Equal(new[] { 2, 1, 1 }, new[] { PlayerPrefs.GetInt("LastScenarioNumber"), PlayerPrefs.GetInt("LastChapterNumber"), PlayerPrefs.GetInt("LastStageNumber") });
        // Starting the stage cost 10 of the 100 stamina.
        Assert.Equal(90, Params.userData.stamina);
        // The battle's Scenario scene replaces the menu, so MenuCommon is unloaded.
        Assert.True(World.Loaded("Scenario") && !World.Loaded("MenuCommon"));
        // Starting a stage clears the flag set above.
        Assert.False(Params.gameEndFlag);
    }

    [Fact]
    public void J11_SetTheMainCharacter()
    {
        MenuWorld.Open();
        Tap(Kind.HOME_MAIN_CHARACTER_SET);
        // The character entry is added to the shown screen by hand and given the id and image it
        // needs.
        var chara = OnScreen<MainCharacterTap>("Chara002");
        chara.characterId = "002";
        chara.mainCharacterImage = OnScreen<Image>("MainCharacterImage");
        Tap(Kind.HOME_MAIN_CHARACTER_SELECT, chara.gameObject);
        Assert.Equal("002", PlayerPrefs.GetString("LastMainCharacterId"));
        // The main image's sprite path is built from the chosen id 002.
        Assert.Equal("PictureBook/Character/c002a", chara.mainCharacterImage.sprite.name);
        // Choosing a character keeps the player on the same screen.
        Assert.Equal(MenuDefine.MENU_SCENE_NAME.MenuMainCharacterSet, Now);
    }

    [Fact]
    public void J20_BgmAndSeOffAndOn()
    {
        MenuWorld.Open();
        var bgm = World.Common.bgmManager.GetComponent<BgmManager>();
        var se = World.Common.seManager.GetComponent<SeManager>();
        var menuBgm = new AudioClip();
        // Playing the clip directly stands for the menu BGM, so the test can later check that the
        // same clip plays again.
        bgm.PlayBgm(menuBgm);   // the menu's BGM (the scene holds its clip)
        se.seClip[0] = new AudioClip();
        Tap(Kind.FOOTER_OTHER);
        Tap(Kind.OTHERS_SETTING);
        var bgmSetting = OnScreen<BgmMenuSetting>("BgmButton");
        bgmSetting.settingText = bgmSetting.gameObject.AddComponent<Text>();
        var seSetting = OnScreen<SeMenuSetting>("SeButton");
        seSetting.settingText = seSetting.gameObject.AddComponent<Text>();
        var bgmButton = MenuWorld.Button(Kind.SETTING_BGM, bgmSetting.gameObject);
        var seButton = MenuWorld.Button(Kind.SETTING_SE, seSetting.gameObject);
        Assert.Equal("ON", bgmSetting.settingText.text);
        // The SE source is playing because of the sounds from the taps above.
        Assert.True(bgm.audioSource.isPlaying && se.audioSource.isPlaying);

        bgmButton.TapButton();
        seButton.TapButton();
        // Each setting is saved to PlayerPrefs as 0 for off and 1 for on.
        Assert.Equal(new[] { 0, 0 }, new[] { PlayerPrefs.GetInt("SettingBGM"), PlayerPrefs.GetInt("SettingSE") });
        Assert.Equal("OFF", bgmSetting.settingText.text);
        Assert.Equal("OFF", seSetting.settingText.text);
        // Turning the settings off also stops both sources at once.
        Assert.False(bgm.audioSource.isPlaying || se.audioSource.isPlaying);
        Tap(Kind.OTHERS_SETTING);   // the screen shown: a click and no change
        Assert.False(bgm.audioSource.isPlaying || se.audioSource.isPlaying);

        bgmButton.TapButton();
        seButton.TapButton();
        Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt("SettingBGM"), PlayerPrefs.GetInt("SettingSE") });
        Assert.Equal("ON", seSetting.settingText.text);
        // Turning BGM back on replays the menu clip rather than some other clip.
        Assert.True(bgm.audioSource.isPlaying && bgm.audioSource.clip == menuBgm);
        Tap(Kind.OTHERS_SETTING);
        // With SE on again, a tap's sound plays.
        Assert.True(se.audioSource.isPlaying);
        Assert.Equal(MenuDefine.MENU_SCENE_NAME.MenuSetting, Now);
    }

    /// <summary>A gallery detail screen, as the scene holds it: the reader with its name text and picture.</summary>
    static void DetailScreen(string scene, bool loaded)
    {
        // Only a finished load of a scene whose name ends in GalleryDetail is handled; every other
        // change passes through.
        if (!loaded || !scene.EndsWith("GalleryDetail")) return;
        var detail = OnScreen<PictureBookDetailController>("Detail");
        // The scene name doubles as the enum value, so the controller knows which gallery it
        // shows.
        detail.detailScene = System.Enum.Parse<MenuDefine.MENU_SCENE_NAME>(scene);
        detail.nameText = OnScreen<Text>("Detail/NameText");
        detail.pictureImage = OnScreen<Image>("Detail/PictureImage");
    }

    /// <summary>The name and picture the detail screen shows.</summary>
    static (string, string) Shown()
    {
        var detail = World.Script<PictureBookDetailController>();
        // The ?. makes the sprite name null when no picture has been set.
        return (detail.nameText.text, detail.pictureImage.sprite?.name);
    }

    [Fact]
    public void J21_GalleryListToDetail()
    {
        MenuWorld.Open();
        // The handler is added before any taps so each detail screen gets its parts as soon as it
        // loads.
        UnityEngine.SceneManagement.SceneManager.sceneChanged += DetailScreen;
        Tap(Kind.FOOTER_OTHER);
        Tap(Kind.OTHERS_GALLERY);

        Tap(Kind.OTHERS_CHARACTER_GALLERY_LIST);
        var chara = OnScreen<CharaItemController>("CharaItem");
        chara.charaPictureBookId = "002";
        Tap(Kind.OTHERS_CHARACTER_GALLERY_DETAIL, chara.gameObject);
        Assert.Equal(("ペトロ", "PictureBook/Character/c002a"), Shown());
        Assert.Equal("キャラ詳細", MenuWorld.Find.menuSceneTitleManager.sceneNameTextShort.text);
        // Two back taps lead from the detail screen to the list and then to the gallery screen.
        Tap(Kind.MENU_TITLE_BACK);
        Tap(Kind.MENU_TITLE_BACK);

        Tap(Kind.OTHERS_WEAPON_GALLERY_LIST);
        var weapon = OnScreen<WeaponItemController>("WeaponItem");
        weapon.weaponPictureBookId = "02001";
        Tap(Kind.OTHERS_WEAPON_GALLERY_DETAIL, weapon.gameObject);
        Assert.Equal(("マグナム", "Weapon/02001"), Shown());
        Tap(Kind.MENU_TITLE_BACK);
        Tap(Kind.MENU_TITLE_BACK);

        Tap(Kind.OTHERS_ENEMY_GALLERY_LIST);
        var enemy = OnScreen<EnemyItemController>("EnemyItem");
        enemy.enemyPictureBookId = "00102";
        Tap(Kind.OTHERS_ENEMY_GALLERY_DETAIL, enemy.gameObject);
        // Only the picture is checked for the enemy entry.
        Assert.Equal("PictureBook/Enemy/00102", Shown().Item2);
        Assert.Equal(MenuDefine.MENU_SCENE_NAME.MenuEnemyGalleryDetail, Now);
        // Opening a detail screen unloads its list screen.
        Assert.True(World.Loaded("MenuEnemyGalleryDetail") && !World.Loaded("MenuEnemyGalleryList"));
        Assert.Empty(Engine.Errors);
        UnityEngine.SceneManagement.SceneManager.sceneChanged -= DetailScreen;
    }

    [Fact]
    public void J22_OtherScreensPagesMailFormAndTutorial()
    {
        MenuWorld.Open();
        Tap(Kind.FOOTER_OTHER);
        Tap(Kind.OTHERS_VARIOUSNOTATION);
        // Each page is opened and its short title is checked. The mail page is not left, so the
        // test continues from MenuMail.
        foreach (var (kind, scene) in new[] { (Kind.OTHERS_CREDIT, "クレジット"), (Kind.OTHERS_TERMSOFSERVICE, "利用規約"), (Kind.OTHERS_MAIL, "お問い合わせ") }) {
            Tap(kind);
            Assert.Equal(scene, MenuWorld.Find.menuSceneTitleManager.sceneNameTextShort.text);
            if (kind != Kind.OTHERS_MAIL) Tap(Kind.MENU_TITLE_BACK);
        }
        // Clearing the list leaves only the URLs from the four taps below.
        Application.openedURLs.Clear();
        Tap(Kind.OTHERS_LICENSE);
        Tap(Kind.OTHERS_POLICY);
        Tap(Kind.OTHERS_LAWSANDORDINANCES);
        Tap(Kind.OTHERS_OPEN_MAIL_FORM, OnScreen<SendMailForm>("MailFormButton").gameObject);
        Assert.Equal(4, Application.openedURLs.Count);
        Assert.All(Application.openedURLs, url => Assert.StartsWith("http://game.example/", url));
        // Only the mail form URL, the fourth one, carries the user id.
        Assert.EndsWith("userId=" + Params.userData.userId, Application.openedURLs[3]);
        // Opening a URL does not change the shown screen.
        Assert.Equal(MenuDefine.MENU_SCENE_NAME.MenuMail, Now);

        Tap(Kind.MENU_TITLE_BACK);
        Tap(Kind.OTHERS_TUTORIAL_PLAY, OnScreen<StageButtonParent>("TutorialButton").gameObject);
        Assert.True(Params.isTutorialTarget);
        // The tutorial stage goes straight to the Game scene and unloads MenuCommon.
        Assert.True(World.Loaded("Game") && !World.Loaded("MenuCommon"));
    }

    // ---- rules the jobs rest on ----

    [Fact]
    public void StageStartWithoutStaminaShowsThePopupAndStaysOnTheMenu()
    {
        MenuWorld.Open();
        // ShopTests.Server is called ten times for the start-stage action, with scenario, chapter
        // and stage 1.
        for (int i = 0; i < 10; i++) ShopTests.Server(NetworkDefine.ACTION_ID_START_STAGE, "scenarioId", "1", "chapterId", "1", "stageId", "1");
        int starts = 0;
        // Interlocked is used because the callback can run on another thread.
        System.Action<string, IReadOnlyList<KeyValuePair<string, string>>, string> log = (url, form, body) => { if (form.Any(f => f.Key == "action_id" && f.Value == "11")) Interlocked.Increment(ref starts); };
        UnityWebRequest.exchanged += log;
        Tap(Kind.HOME_STAGE_SELECT);
        var stage = OnScreen<StageButton>("StageButton2");
        stage.stageNumber = 2;
        var button = MenuWorld.Button(Kind.HOME_SELECT_STAGE_DECISION, stage.gameObject);
        button.TapButton();
        button.TapButton();   // while the request runs: ignored
        // The wait ends when a popup appears, not when the menu settles.
        Assert.True(Engine.RunUntil(() => World.Popup != null));
        UnityWebRequest.exchanged -= log;

        // Two taps produced only one start request.
        Assert.Equal(1, starts);
        Assert.Equal("スタミナが不足しています。", World.PopupText("Text"));
        // After the reply the player's stamina reads 0.
        Assert.Equal(0, Params.userData.stamina);
        // One more engine run shows that the game does not move on to the battle after the popup.
        Engine.Run(1);
        Assert.Equal(CommonDefine.SCENE_NAME.MenuCommon, Params.nowScene);
        Assert.True(World.Loaded("MenuStageSelect") && !World.Loaded("Scenario"));
    }

    [Fact]
    public void ScenarioAndChapterChoicesKeepOrResetTheSavedNumbers()
    {
        MenuWorld.Open();
        // A chapter and stage are saved first, so the test can see whether each choice keeps or
        // resets them.
        PlayerPrefs.SetInt("LastChapterNumber", 3);
        PlayerPrefs.SetInt("LastStageNumber", 4);
        Tap(Kind.HOME_SELECT_SCENARIO_DECISION, null, 1);   // the same scenario: chapter and stage kept
        // Scenario 1 again: the saved values become 1, 3, 4.
        Assert.Equal(new[] { 1, 3, 4 }, new[] { PlayerPrefs.GetInt("LastScenarioNumber"), PlayerPrefs.GetInt("LastChapterNumber"), PlayerPrefs.GetInt("LastStageNumber") });
        Tap(Kind.HOME_SELECT_CHAPTER_DECISION, null, 2);    // a chapter: its first stage
        // Chapter 2 keeps scenario 1 and resets the stage to 1.
        Assert.Equal(new[] { 1, 2, 1 }, new[] { PlayerPrefs.GetInt("LastScenarioNumber"), PlayerPrefs.GetInt("LastChapterNumber"), PlayerPrefs.GetInt("LastStageNumber") });
        PlayerPrefs.SetInt("LastStageNumber", 4);
        Tap(Kind.HOME_SELECT_SCENARIO_DECISION, null, 3);   // another scenario: from its start
        Assert.Equal(new[] { 3, 1, 1 }, new[] { PlayerPrefs.GetInt("LastScenarioNumber"), PlayerPrefs.GetInt("LastChapterNumber"), PlayerPrefs.GetInt("LastStageNumber") });
        Assert.Equal(MenuDefine.MENU_SCENE_NAME.MenuStageSelect, Now);
    }

    [Fact]
    public void HeaderCapsItsNumbersAndTheStaminaClockHeals()
    {
        var find = MenuWorld.Open();
        // With these values the header is expected to show 999,999 for both diamonds and coins.
        Params.userData.purchaseDia = 999990;
        Params.userData.coin = 1234567;
        find.menuHeaderManager.UpdateHeaderInfo();
        Assert.Equal("999,999", find.headerDiaText.text);
        Assert.Equal("999,999", find.headerCoinText.text);

        var clock = GameObject.Find("StaminaTimeText").GetComponent<MenuStaminaTimeText>();
        Params.userData.stamina = 0;
        // From 0 stamina, 100 missing points × 180 s is 5:00:00, and the first step shows 4:59:59.
        clock.StaminaUpdate();
        Engine.Step();   // the countdown stands at a full 180 s at the cap
        Assert.Equal("4:59:59", clock.GetComponent<Text>().text);
        Assert.Equal("0/100", GameObject.Find("StaminaValText").GetComponent<Text>().text);
        // Almost no time is left before the next point, so the next engine step heals one.
        MenuWorld.Set(clock, "nextHealSeconds", 0.01f);
        Engine.Step();
        Assert.Equal(1, find.menuHeaderManager.GetStamina());
        Assert.Equal("1/100", GameObject.Find("StaminaValText").GetComponent<Text>().text);
        // The gauge fills in proportion to stamina: 1/100 is 0.01.
        Assert.Equal(0.01f, GameObject.Find("StaminaGauge").GetComponent<Image>().fillAmount);
        // With 99 points missing, 99 × 180 s is 4:57:00, and the step in progress shows 4:56:59.
        Assert.Equal("4:56:59", clock.GetComponent<Text>().text);
    }
}

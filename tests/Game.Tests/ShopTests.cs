// Jobs J12 to J19: training, loadouts, weapon shop, gacha, stamina, ads and restore, each run from
// the menu with the few objects its screen holds, then the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Kind = MenuButton.MENU_BUTTON_KIND;

/// <summary>
/// Each test opens the menu and adds under the scene root only the objects its screen reads. It
/// then taps through MenuButton, popups or the screen's own calls and checks the texts, PlayerPrefs
/// and Params that result. Server changes the player's data between steps and loads the reply back
/// into the menu.
/// </summary>
public class ShopTests
{
    /// <summary>
    /// One client serves every Server call. Each post is awaited through .Result, so a reply is in
    /// hand before the test goes on.
    /// </summary>
    static readonly HttpClient http = new HttpClient();

    /// <summary>
    /// Looked up on every access rather than kept, so it always reads the common object of the
    /// world that is loaded now.
    /// </summary>
    static CommonParameters Params { get { return World.Common.commonParameters; } }
    /// <summary>
    /// Every screen helper below adds its objects under this transform. If the scene has no such
    /// object, GameObject.Find returns null and reading .transform throws.
    /// </summary>
    static Transform Root { get { return GameObject.Find(MenuDefine.MENU_OBJ_SCENE_OBJECTS).transform; } }
    /// <summary>
    /// The newest popup's main label, where refusals and result messages such as the purchase
    /// notice appear.
    /// </summary>
    static string PopupText { get { return World.PopupText("Text"); } }
    /// <summary>
    /// The path is taken relative to the component. A path that does not exist makes Find return
    /// null, so GetComponent throws instead of giving an empty text.
    /// </summary>
    static string Text(Component on, string path) { return on.transform.Find(path).GetComponent<Text>().text; }

    /// <summary>Asks the server stand-in for an action as this player (its debug actions grant exp,
    /// dia or levels), then reloads the player's data into the menu as a new sign-in would.</summary>
    internal static void Server(int action, params string[] fields)
    {
        // The identity and auth code are read back from PlayerPrefs, where the sign-in stored
        // them, so every request acts as the player the menu shows.
        var form = new Dictionary<string, string> { ["userId"] = PlayerPrefs.GetString("UserID"), ["authCode"] = PlayerPrefs.GetString("AuthPass") };
        // Fields come in name/value pairs: ("charaId", "001") sets form["charaId"] = "001". The
        // count must be even, or fields[i + 1] runs past the end.
        for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
        // The loop posts the asked action first and then the get-user action, both with the same
        // form. Only the second reply is kept, so body holds the player's data as it stands after
        // the action.
        string body = null;
        foreach (int id in new[] { action, NetworkDefine.ACTION_ID_GET_USER }) {
            form["action_id"] = id.ToString();
            // Blocking on both .Result calls makes the action finish on the server before the user
            // is read back.
            body = http.PostAsync(World.Server.Url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        }
        // The parsed reply replaces every list the menu keeps, so later assertions see the new
        // state without a fresh sign-in.
        var user = JsonUtility.FromJson<GetUserAPIData.Response>(body);
        Params.SetUserDataArrayToList(user.userData, user.userWeapon, user.userCharaPossession, user.userCharaReinforce, user.userStage, user.userEnemy);
        // Refreshes the header so that its coin and dia texts match the reloaded user data.
        MenuWorld.Find.menuHeaderManager.UpdateHeaderInfo();
    }

    /// <summary>
    /// Starts the menu's own scene change, then waits until it has landed.
    /// </summary>
    static void GoTo(MenuDefine.MENU_SCENE_NAME scene)
    {
        MenuWorld.Find.menuScene.StartChangeMenuScene(scene);
        Arrive(scene);
    }

    static void Arrive(MenuDefine.MENU_SCENE_NAME scene)
    {
        // Both conditions are needed: nowScene names the target and cantTouch has cleared, which
        // means taps are accepted again. A false result from RunUntil fails the test.
        Assert.True(Engine.RunUntil(() => MenuWorld.Find.menuParameters.nowScene == scene && !Params.cantTouch));
    }

    /// <summary>A MenuButton of that kind on an object under parent that also carries the script it calls.</summary>
    static MenuButton OnButton<T>(Kind kind, Transform parent) where T : Component
    {
        // The child object is named after the kind, for example GACHA_ONE_ROLL.
        var on = MenuWorld.Child(parent, kind.ToString());
        on.AddComponent<T>();
        // The returned MenuButton is what the test taps, and that tap reaches the script added
        // just above.
        return MenuWorld.Button(kind, on);
    }

    /// <summary>A prefab as the screen's list would hold it: a blank placeholder given its parts.</summary>
    static GameObject Prefab(string path, string[] texts, params string[] images)
    {
        // Parts are added to the loaded prefab itself, before the screen makes its copies, so each
        // row or frame cloned from it carries them.
        var prefab = Resources.Load<GameObject>(path);
        prefab.AddComponent<Image>();
        // Text paths may be nested, such as DetailFrame/PriceArea/CoinIcon/PriceText. Each path is
        // passed to MenuWorld.Add as written.
        foreach (var t in texts) MenuWorld.Add<Text>(prefab.transform, t);
        foreach (var i in images) MenuWorld.Add<Image>(prefab.transform, i);
        return prefab;
    }

    /// <summary>The character training screen of character 001: its six training items, and the
    /// parameter grid with all twelve parameters.</summary>
    static CharacterTrainingGridLayout TrainingScreen()
    {
        MenuParameters.selectedTraningCharaId = "001";  // as the select screen's HOME_CHARACTER_SELECT button sets it
        // The training screen's fields are assigned directly to the Image and Text objects added
        // here.
        var training = MenuWorld.Add<CharacterTraining>(Root, "CharacterTraining");
        training.charaImage = MenuWorld.Add<Image>(training.transform, "CharaImage");
        training.charaNameText = MenuWorld.Add<Text>(training.transform, "CharaNameText");
        training.charaExpText = MenuWorld.Add<Text>(training.transform, "CharaExpText");
        var grid = MenuWorld.Add<CharacterTrainingGridLayout>(training.transform, "GridLayout");
        // Six icon sprites, one for each training item added below.
        MenuWorld.Set(grid, "CharacterTrainingItemIcon", new Sprite[6]);
        var parameters = MenuWorld.Add<ParameterGridLayout>(Root, "ParameterGridLayout");
        // Makes twelve parameter texts named 001 to 012. Only the first six also get a training
        // item, whose reinforceId matches its name.
        for (int i = 1; i <= 12; i++) {
            string id = i.ToString("000");
            MenuWorld.Add<Text>(parameters.transform, id);
            if (i > 6) continue;
            var item = MenuWorld.Add<CharacterTrainingItem>(grid.transform, "Item" + id);
            MenuWorld.Set(item, "reinforceId", id);
            MenuWorld.Add<Text>(item.transform, "CharacterLevelText");
            MenuWorld.Add<Text>(item.transform, "NeedExpText");
        }
        // One frame lets the new screens start and fill their texts for character 001.
        Engine.Step();
        return grid;
    }

    /// <summary>
    /// Trains character 001's hp item once and checks the confirmation popup's old and new values.
    /// After the server answers, it checks the level-up popup, the item and the parameter grid.
    /// </summary>
    [Fact]
    public void J12_TrainingACharacterRaisesTheLevelAndShowsTheNewParameters()
    {
        MenuWorld.Open();
        Server(101, "charaId", "001");
        var grid = TrainingScreen();
        var hp = grid.transform.Find("Item001").GetComponent<CharacterTrainingItem>();
        var values = GameObject.Find("ParameterGridLayout").transform;
        // At level 1 the hp item needs 500 exp to reach the next level. The parameter grid reads
        // its twelve texts in child order.
        Assert.Equal(("Lv.1", "NEXT:500"), (Text(hp, "CharacterLevelText"), Text(hp, "NeedExpText")));
        // Character 001's ranks B A B A B B B B A B A B, at level 1
        Assert.Equal("1200 30 1200 60 35 25 0.025 6 0.2 2 8 2", string.Join(" ", values.Cast<Transform>().Select(t => t.GetComponent<Text>().text)));

        hp.TapButton();
        // The popup shows pairs of old and new values: level 1 to 2, hp 1200 to 1250, and exp
        // 100,000 to 99,500. That exp drop equals the NEXT:500 shown before the tap.
        Assert.Equal("1 2 1200 1250 100,000 99,500 体力", string.Join(" ", new[] { "P1TextOld", "P1TextNew", "P2TextOld", "P2TextNew", "P3TextOld", "P3TextNew", "P2Text" }.Select(World.PopupText)));
        World.Popup.TapButton("OK");
        World.Settle();

        // The level-up popup opens once the request settles.
        Assert.Equal(("Lv.1", "Lv.2"), (World.PopupText("LvText1"), World.PopupText("LvText2")));
        // At level 2 the item asks 1000 exp for the next level.
        Assert.Equal(("Lv.2", "NEXT:1000"), (Text(hp, "CharacterLevelText"), Text(hp, "NeedExpText")));
        // The parameter text shows the new hp of 1250. The exp text shows 99500 without the comma
        // the popup used.
        Assert.Equal(("1250", "99500"), (Text(values, "001"), grid.transform.parent.GetComponent<CharacterTraining>().charaExpText.text));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>The loadout screen: the five loadout buttons and the grid that makes three equip frames.</summary>
    static WeaponEditButton EditScreen()
    {
        // The frame prefab gets eleven texts, then the WeaponImage and LockIcon images.
        var frame = Prefab("Menu/WeaponEditItem", new[] { "WeaponName", "WeaponLevelText", "WeaponExLevelText", "WeaponKind", "WeaponCost/WeaponCostValue",
            "WeaponHitpoint/WeaponHitPointValue", "WeaponAttack/WeaponAttackValue", "WeaponLoadingspeed/WeaponLoadingspeedValue",
            "WeaponCoolTime/WeaponCoolTimeValue", "WeaponThrough/WeaponThroughValue", "WeaponRangedistance/WeaponRangedistanceValue" }, "WeaponImage", "LockIcon");
        frame.AddComponent<WeaponEditItem>();
        var grid = MenuWorld.Add<WeaponEditGridLayout>(Root, "GridLayout");
        // The grid clones this frame for each equip slot.
        MenuWorld.Set(grid, "WeaponItem", frame);
        var buttons = MenuWorld.Child(Root, "EditButtons");
        // Edit1 to Edit5 carry the Images whose color marks the loadout being shown; J13 expects
        // yellow on the chosen one.
        for (int i = 1; i <= 5; i++) MenuWorld.Add<Image>(buttons.transform, "Edit" + i);
        var edit = buttons.AddComponent<WeaponEditButton>();
        MenuWorld.Set(edit, "GridLayout", grid.gameObject);
        Engine.Step();
        return edit;
    }

    /// <summary>The loadout select screen's list, which clones a row from its prefab for each weapon the slot may take.</summary>
    static Transform SelectList()
    {
        var row = Prefab("Menu/WeaponEditSelectItem", new[] { "WeaponNameText", "WeaponLevelText", "WeaponExLevelText", "WeaponKind", "WeaponCost/WeaponCostValue" }, "WeaponImage");
        row.AddComponent<Button>();
        row.AddComponent<WeaponEditSelectItem>();
        // Each cloned row is a MenuButton of WEAPON_EDIT_SELECT_DECISION. The test fires its
        // Button's onClick directly.
        row.AddComponent<MenuButton>().menuButtonKind = Kind.WEAPON_EDIT_SELECT_DECISION;
        MenuWorld.Add<ScrollRect>(Root, "ScrollView");
        var list = MenuWorld.Add<WeaponEditContent>(Root, "ScrollView/Viewport/Content");
        MenuWorld.Set(list, "weaponItemPrefab", row);
        // A tenth of a second of frames lets the list clone its rows before the caller reads them.
        Engine.Run(0.1f);
        return list.transform;
    }

    /// <summary>
    /// Equips a weapon in loadout 2's second slot and checks that only WeaponEdit2 changes. The
    /// frames follow the loadout chosen, and a tap on the equipped weapon removes it.
    /// </summary>
    [Fact]
    public void J13_LoadoutsAreEditedAndSavedEachUnderItsOwnKey()
    {
        MenuWorld.Open();
        Server(103);
        Server(19, "weaponId", "03001");
        Server(19, "weaponId", "02001");
        GoTo(MenuDefine.MENU_SCENE_NAME.MenuWeaponEdit);
        var edit = EditScreen();
        var frames = GameObject.Find("GridLayout").transform;
        // Loadout 1 holds the handgun first and -1 for each empty slot, and frame 0 shows its
        // name.
        Assert.Equal(("01001,-1,-1,-1", "ハンドガン"), (PlayerPrefs.GetString("WeaponEdit1"), Text(frames.GetChild(0), "WeaponName")));
        // An empty slot hides its name text.
        Assert.False(frames.GetChild(1).Find("WeaponName").gameObject.activeSelf);

        // Loadout 2, second slot (as that frame's WEAPON_EDIT_SELECT button sets it): a click on the magnum's row equips it
        edit.TapButton(2);
        // Zero-based, so 1 is the second slot. It is set before the list is built and the row is
        // clicked.
        MenuParameters.editDetailIndex = 1;
        var rows = SelectList();
        // Rows are named by weapon id, in the same order as the two action-19 calls above.
        Assert.Equal("03001 02001", string.Join(" ", rows.Cast<Transform>().Select(r => r.name)));
        var magnum = rows.GetChild(1).GetComponent<Button>();
        // A weapon that is not yet in the slot opens a confirmation showing its name, and OK saves
        // it.
        magnum.onClick.Invoke();
        Assert.Equal("マグナム", World.PopupText("NameText"));
        World.Popup.TapButton("OK");
        // The saved loadout 2 has three entries while loadout 1 keeps its four-entry value, so
        // each loadout is stored under its own key.
        Assert.Equal(("01001,02001,-1", "01001,-1,-1,-1"), (PlayerPrefs.GetString("WeaponEdit2"), PlayerPrefs.GetString("WeaponEdit1")));

        // Switching to loadout 1 and back rebuilds the frames from the saved keys. The second
        // frame is empty for loadout 1, shows the magnum for loadout 2, and loadout 2's button
        // turns yellow.
        edit.TapButton(1);
        Assert.False(frames.GetChild(1).Find("WeaponName").gameObject.activeSelf);
        edit.TapButton(2);
        Assert.Equal(("マグナム", Color.yellow), (Text(frames.GetChild(1), "WeaponName"), edit.transform.Find("Edit2").GetComponent<Image>().color));

        // The weapon already in the slot comes off at once
        magnum.onClick.Invoke();
        // No popup opens, and the slot goes straight back to -1 in the saved string.
        Assert.Null(World.Popup);
        Assert.Equal("01001,-1,-1", PlayerPrefs.GetString("WeaponEdit2"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>The detail panel the weapon screens fill.</summary>
    static void DetailPanel(Transform screen)
    {
        var detail = MenuWorld.Child(screen, "DetailParameter").transform;
        // Paths are written exactly as the weapon screens look them up.
        foreach (var t in new[] { "nameText", "levelText", "exLevelText", "ParameterLeft/HitPoint/HitPointLabelText", "ParameterLeft/Cost/CostLabelText",
            "ParameterLeft/CoolTime/CooltimeLabelText", "ParameterMiddle/Attack/AttackLabelText", "ParameterMiddle/Throuugh/ThrouughLabelText",
            "ParameterMiddle/LoadingSpeed/LoadingSpeedLabelText", "ParameterRight/RangeDistance/RangeDistanceLabelText" }) MenuWorld.Add<Text>(detail, t);
        MenuWorld.Add<Image>(detail, "GunImage");
        MenuWorld.Add<Image>(detail, "SpeciaEffectsImage");
    }

    /// <summary>The weapon training screen: the detail panel and the scroll view with its list of held weapons.</summary>
    static WeaponTrainingContent WeaponTrainingScreen()
    {
        var screen = MenuWorld.Child(Root, "WeaponTraining").transform;
        DetailPanel(screen);
        var row = Prefab("Menu/WeaponTrainingItem", new[] { "DetailFrame/LevelArea/LevelValue", "DetailFrame/LevelArea/ExLevelValue", "DetailFrame/PriceArea/CoinIcon/PriceText" }, "GunImage", "DetailFrame/ChapterImage");
        row.AddComponent<WeaponTrainingItem>();
        // The scroll view carries both WeaponTrainingScrollView and a ScrollRect. J14 reaches it
        // from the content through two parent steps: Viewport, then ScrollView.
        MenuWorld.Add<WeaponTrainingScrollView>(screen, "ScrollView").gameObject.AddComponent<ScrollRect>();
        var content = MenuWorld.Add<WeaponTrainingContent>(screen, "ScrollView/Viewport/Content");
        MenuWorld.Set(content, "WeaponItemPrefabs", row);
        Engine.Step();
        return content;
    }

    /// <summary>
    /// Trains the handgun once and checks the confirmation's level and coin. After the server
    /// answers, it checks the row's new level and price, the detail panel and the header's coin.
    /// </summary>
    [Fact]
    public void J14_TrainingAWeaponSpendsCoinAndShowsTheNewLevel()
    {
        MenuWorld.Open();
        var content = WeaponTrainingScreen();
        var detail = GameObject.Find("DetailParameter");
        // The first row is at level 1 and costs 100 coin to train.
        Assert.Equal(("1", "100"), (Text(content.transform.GetChild(0), "DetailFrame/LevelArea/LevelValue"), Text(content.transform.GetChild(0), "DetailFrame/PriceArea/CoinIcon/PriceText")));

        // Opens the training confirmation for weapon 01001 directly, with no row tap.
        content.transform.parent.parent.GetComponent<WeaponTrainingScrollView>().ReinforceWeaponConfirmation("01001");
        // 1,000 coin minus the price of 100 leaves 900.
        Assert.Equal("1 2 1,000 900", string.Join(" ", new[] { "LevelTextOld", "LevelTextNew", "CoinTextOld", "CoinTextNew" }.Select(World.PopupText)));
        World.Popup.TapButton("OK");
        World.Settle();

        Assert.Equal(("Lv.1", "Lv.2"), (World.PopupText("LvText1"), World.PopupText("LvText2")));
        var row = content.transform.GetChild(0);
        // At level 2 the row's price rises from 100 to 200. The detail panel and the header show
        // the new level and the remaining 900.
        Assert.Equal(("2", "200", "2", "900"), (Text(row, "DetailFrame/LevelArea/LevelValue"), Text(row, "DetailFrame/PriceArea/CoinIcon/PriceText"), Text(detail.transform, "levelText"), MenuWorld.Find.headerCoinText.text));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>The weapon shop screen: its labels, the detail panel, the count of weapons for sale and
    /// the scroll view with the shop list.</summary>
    static WeaponContent ShopScreen()
    {
        var screen = MenuWorld.Add<MenuWeaponBuy>(Root, "WeaponBuy").transform;
        foreach (var label in new[] { "GUN_HITPOINT_LABEL", "GUN_COST_LABEL", "GUN_ATTACK_LABEL", "GUN_THROUGH_LABEL", "GUN_COOLTIME_LABEL",
            "GUN_RANGEDISTANCE_LABEL", "GUN_LOADINGSPEED_LABEL", "GUN_UNLOOK_NUM_LABEL", "WeaponSum" }) MenuWorld.Add<Text>(screen, label);
        DetailPanel(screen);
        // Shop rows get a price text, unlock texts under Mask, and two images.
        var row = Prefab("Menu/WeaponShopItem", new[] { "DetailFrame/PriceArea/CoinIcon/PriceText", "Mask/UnlockArea/UnlockText", "Mask/UnlockArea/UnlockTextLabel" }, "GunImage", "ChapterSpeciaEffectsImage");
        MenuWorld.Child(row.transform, "Mask/UnlockArea/Unlock");
        // The mask starts off on the prefab. J15 expects the shop to turn it on for weapons that
        // are held or locked.
        row.transform.Find("Mask").gameObject.SetActive(false);
        // A WeaponDetailButton on every row takes the shop taps: the first shows the weapon in the
        // detail panel, the second buys it.
        row.AddComponent<WeaponDetailButton>();
        MenuWorld.Add<ScrollRect>(screen, "ScrollView");
        var content = MenuWorld.Add<WeaponContent>(screen, "ScrollView/Viewport/Content");
        MenuWorld.Set(content, "WeaponItemPrefabs", row);
        Engine.Step();
        return content;
    }

    /// <summary>The weapon menu with its weapon-buy button and the unlock hint, as its scene holds them.</summary>
    static Button WeaponMenu()
    {
        // Passing through home forces a real scene change. Otherwise Arrive would already be true
        // whenever a previous call left the menu on the weapon scene.
        GoTo(MenuDefine.MENU_SCENE_NAME.MenuHome);
        GoTo(MenuDefine.MENU_SCENE_NAME.MenuWeapon);
        var buy = MenuWorld.Add<Button>(Root, "WeaponBuy");
        MenuWorld.Button(Kind.SHOP_WEAPON_BUY, buy.gameObject);
        // The hint starts disabled. J15 expects it enabled, and the buy button not interactable,
        // until a stage has been cleared.
        MenuWorld.Add<Text>(Root, "UnlockText").enabled = false;
        // MenuWeapon is added after the button and the hint it reads, then one frame lets it
        // start.
        MenuWorld.Add<MenuWeapon>(Root, "MenuWeapon");
        Engine.Step();
        return buy;
    }

    /// <summary>
    /// Checks that the weapon shop opens only after a cleared stage. It then lists weapons by kind
    /// tab, buys the magnum for coin, refuses a purchase when coin runs short, and shows a chapter
    /// lock.
    /// </summary>
    [Fact]
    public void J15_TheWeaponShopListsByKindAndSellsForCoin()
    {
        MenuWorld.Open();
        // Fresh from the tutorial, and after a stage retired, the shop waits for a stage cleared
        foreach (string clearFlg in new[] { null, "0", "1" }) {
            if (clearFlg != null) {
                // A stage is started and then finished with the pass's flag, so the weapon menu
                // rebuilt below reads the new result.
                Server(NetworkDefine.ACTION_ID_START_STAGE, "scenarioId", "1", "chapterId", "1", "stageId", "1", "charaId", "001");
                Server(NetworkDefine.ACTION_ID_FINISH_STAGE, "clearFlg", clearFlg);
            }
            var buy = WeaponMenu();
            Assert.Equal((clearFlg == "1", clearFlg != "1"), (buy.interactable, GameObject.Find("UnlockText").GetComponent<Text>().enabled));
        }

        // The first stage cleared (coin 1,000 + 100): the button opens the shop, the handgun is held
        GameObject.Find("WeaponBuy").GetComponent<MenuButton>().TapButton();
        // The tap only starts the scene change, so the test waits for it to land before building
        // the shop.
        Arrive(MenuDefine.MENU_SCENE_NAME.MenuWeaponBuy);
        var content = ShopScreen();
        World.Settle();
        // The handgun is already held, so its row shows the mask.
        Assert.True(content.transform.Find("01001").Find("Mask").gameObject.activeSelf);
        // The tab number picks the kind: tab 2 lists the magnum, tab 3 weapon 03001, tab 4 weapon
        // 04001.
        content.TapTabButton(2);
        Engine.Step();
        var magnum = content.transform.Find("02001");
        // The first tap only shows the magnum in the detail panel; its price is 1,000 and the tab
        // has one weapon for sale.
        Assert.Equal(("1,000", "マグナム", "1"), (Text(magnum, "DetailFrame/PriceArea/CoinIcon/PriceText"), Text(GameObject.Find("DetailParameter").transform, "nameText"), GameObject.Find("WeaponSum").GetComponent<Text>().text));
        Assert.False(magnum.Find("Mask").gameObject.activeSelf);
        // The weapon already shown is bought on its row's second tap
        magnum.GetComponent<WeaponDetailButton>().TapButton();
        Assert.Contains("コイン1,000個", PopupText);
        World.Popup.TapButton("OK");
        World.Settle();
        // 1,100 coin minus 1,000 leaves 100 in the header.
        Assert.Equal(("購入しました", "100"), (PopupText, MenuWorld.Find.headerCoinText.text));
        World.Popup.TapButton("OK");
        Engine.Step();
        // The bought row now shows its mask, like the handgun.
        Assert.True(content.transform.Find("02001").Find("Mask").gameObject.activeSelf);
        // The purchase is also in the weapon list the menu keeps.
        Assert.Contains(Params.userWeapon, w => w.weaponId == "02001");

        // With too few coins left the next weapon is refused before the server is asked
        content.TapTabButton(3);
        Engine.Step();
        content.transform.Find("03001").GetComponent<WeaponDetailButton>().TapButton();
        // The refusal appears after one tap, without a confirmation.
        Assert.Equal("コインが足りません。", PopupText);
        World.Popup.TapButton("OK");

        // A weapon of a chapter not yet passed stays locked and says which chapter unlocks it
        content.TapTabButton(4);
        Engine.Step();
        var locked = content.transform.Find("04001");
        // A locked row has its mask on and its sellFlag false.
        Assert.True(locked.Find("Mask").gameObject.activeSelf && !locked.GetComponent<WeaponDetailButton>().sellFlag);
        // The unlock text names the chapter to clear.
        Assert.Equal("Chapter 1 CLEAR", Text(locked, "Mask/UnlockArea/UnlockText"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>The one-roll result screen: GachaAnimeBack turns on the reveal (GachaAnime with its
    /// frame, images and label) 0.3 s after it starts.</summary>
    static GachaAnime RevealScreen()
    {
        var canvas = MenuWorld.Add<Canvas>(Root, "GachaCanvas").transform;
        var anime = MenuWorld.Add<GachaAnime>(canvas, "GachaAnime");
        // GachaAnime gets an Animator so J16 can set it to a state directly.
        anime.gameObject.AddComponent<Animator>();
        MenuWorld.Add<Text>(anime.transform, "WeaponNameFrame/Text");
        // The name frame starts hidden under the reveal.
        anime.transform.Find("WeaponNameFrame").gameObject.SetActive(false);
        MenuWorld.Add<Image>(anime.transform, "WeaponImage");
        // Sparkle and "get" parts are bare children, present only so the reveal can find them.
        foreach (var part in new[] { "KirakiraImage1", "KirakiraImage2", "KirakiraImage3", "KirakiraImage4", "KirakiraImage5", "KirakiraImage6", "GetImage" }) MenuWorld.Child(anime.transform, part);
        anime.weaponLevelUpText = MenuWorld.Add<Text>(anime.transform, "WeaponLevelUpText").transform;
        anime.button = MenuWorld.Add<Button>(canvas, "NextButton");
        // GachaAnimeObj points to a separate GachaAnimeEnd object on the canvas.
        MenuWorld.Set(anime, "GachaAnimeObj", MenuWorld.Child(canvas, "GachaAnimeEnd"));
        // The reveal starts inactive, so J16 waits for GachaAnimeBack to switch it on.
        anime.gameObject.SetActive(false);
        MenuWorld.Set(MenuWorld.Add<GachaAnimeBack>(Root, "GachaAnimeBack"), "GachaAnimeObj", anime.gameObject);
        Engine.Step();
        return anime;
    }

    /// <summary>The ten-roll result screen: ten result images, each a TenGachaAnime with its label;
    /// each image's label and the weapon it shows.</summary>
    static (string, string)[] TenResults()
    {
        var screen = MenuWorld.Add<GachaChangeWeaponLevelUpText>(Root, "GachaResult");
        // Ten images named Result0 to Result9. The array order is the order the prizes are
        // compared in.
        screen.gachaAnimeImage = Enumerable.Range(0, 10).Select(i => {
            var image = MenuWorld.Add<TenGachaAnime>(screen.transform, "Result" + i);
            image.gameObject.AddComponent<Image>();
            image.weaponLevelUpText = MenuWorld.Add<Text>(image.transform, "WeaponLevelUpText").transform;
            return image.transform;
        }).ToArray();
        Engine.Step();
        // Returns a label and a sprite name for each image. sprite?.name gives null where no
        // sprite was set, so a missing image fails the comparison.
        return screen.gachaAnimeImage.Select(t => (t.GetComponent<TenGachaAnime>().weaponLevelUpText.GetComponent<Text>().text, t.GetComponent<Image>().sprite?.name)).ToArray();
    }

    /// <summary>
    /// Rolls once and checks the revealed name and its new-or-upgrade label. It then shows the ten
    /// roll refused for lack of dia, and after action 102 checks that each of the ten images
    /// matches its prize.
    /// </summary>
    [Fact]
    public void J16_OneRollAndTenRollsShowTheirPrizesAsNewOrUpgrades()
    {
        MenuWorld.Open();
        GoTo(MenuDefine.MENU_SCENE_NAME.MenuGacha);
        OnButton<GachaButton>(Kind.GACHA_ONE_ROLL, Root).TapButton();
        World.Popup.TapButton("OK");
        World.Settle();
        // The prize id is read from MenuParameters once the request has settled.
        string prize = MenuParameters.gachaResult;
        Arrive(MenuDefine.MENU_SCENE_NAME.MenuGachaResult);
        // Dia falls from 50 to 45 after one roll.
        Assert.Equal("45", MenuWorld.Find.headerDiaText.text);
        var anime = RevealScreen();
        // The limit leaves room for GachaAnimeBack's 0.3 s delay.
        Assert.True(Engine.RunUntil(() => anime.gameObject.activeSelf, 30));
        // Setting the BackFrame state before the next frame, after which the name and label texts
        // are read.
        anime.GetComponent<Animator>().Play("BackFrame");
        Engine.Step();
        var name = World.Common.mstData.mstWeaponPictureBook.Find(w => w.weaponId == prize).weaponName;
        // The handgun, already held, comes back with the upgrade label; any other prize is
        // labelled New.
        Assert.Equal((name, prize == "01001" ? "特殊強化レベルUp" : "New"), (Text(anime, "WeaponNameFrame/Text"), anime.weaponLevelUpText.GetComponent<Text>().text));

        // Ten rolls cost 50: 45 is short
        GoTo(MenuDefine.MENU_SCENE_NAME.MenuGacha);
        // A new button is made after the return to the gacha menu.
        var tenRoll = OnButton<TenGachaButton>(Kind.GACHA_TEN_ROLL, Root);
        tenRoll.TapButton();
        World.Popup.TapButton("OK");
        // With 45 dia the ten roll is refused after its confirmation, and no result scene follows.
        Assert.Equal("ダイヤが足りません。", PopupText);
        World.Popup.TapButton("OK");

        Server(102);
        // The held weapons are captured before the roll, so prizes owned earlier can be told apart
        // from first draws.
        var held = Params.userWeapon.Select(w => w.weaponId).ToList();
        tenRoll.TapButton();
        World.Popup.TapButton("OK");
        World.Settle();
        Arrive(MenuDefine.MENU_SCENE_NAME.MenuGachaResult);
        var prizes = MenuParameters.gachaResult2;
        // Ten prize ids, and the header dia after the roll.
        Assert.Equal((10, "99,995"), (prizes.Length, MenuWorld.Find.headerDiaText.text));
        // Each image shows its prize; one held before the roll, or drawn earlier in it, is an upgrade, the first of a kind New
        var expected = prizes.Select((id, i) => (held.Contains(id) || prizes.Take(i).Contains(id) ? "特殊強化レベルUp" : "New", "Weapon/" + id));
        // Prize i expects the upgrade label if it was held or appears among prizes 0 to i-1, else
        // New, with sprite Weapon/<id>. For example, 03001 drawn twice when not held gives New,
        // then the upgrade label.
        Assert.Equal(expected, TenResults());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J17_StaminaIsRefilledForOneDiaButNotWhenFull()
    {
        MenuWorld.Open();
        var button = OnButton<StaminaRecoveryButton>(Kind.SHOP_STAMINA_RECOVERY, Root);
        button.TapButton();
        // At full stamina the refill is refused, with no confirmation.
        Assert.Equal("スタミナが最大のため、回復することが出来ません。", PopupText);
        World.Popup.TapButton("OK");

        // A stage started costs 10 stamina; the header shows it as on the menu's return
        Server(NetworkDefine.ACTION_ID_START_STAGE, "scenarioId", "1", "chapterId", "1", "stageId", "1");
        // Rereads stamina so the header shows the cost of the started stage.
        World.Script<MenuStaminaTimeText>().StaminaUpdate();
        button.TapButton();
        // The refill confirmation shows dia going from 50 to 49.
        Assert.Equal(("50", "49"), (World.PopupText("nowDia"), World.PopupText("nextDia")));
        World.Popup.TapButton("OK");
        World.Settle();
        Assert.Equal("スタミナを回復しました", PopupText);
        // The stamina text, the header dia and Params all agree after the refill: 100/100 and 49
        // dia.
        Assert.Equal(("100/100", "49", 100), (GameObject.Find("StaminaValText").GetComponent<Text>().text, MenuWorld.Find.headerDiaText.text, Params.userData.stamina));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J18_AWatchedAdGivesADiaThenTheCoolDownRuns()
    {
        MenuWorld.Open();
        var header = MenuWorld.Find.menuHeaderManager;
        // Before the first ad there is no cool-down.
        Assert.Equal(0f, header.GetAdsLimitSeconds());
        var ads = MenuWorld.Button(Kind.SHOP_MAIO);
        ads.TapButton();
        World.Settle();
        // Dia goes from 50 to 51 in both the header and Params.
        Assert.Equal(("51", 51), (MenuWorld.Find.headerDiaText.text, Params.userData.freeDia));
        float limit = header.GetAdsLimitSeconds();
        // A cool-down of about 1800 s starts. The lower bound allows for the frames run since the
        // reply.
        Assert.InRange(limit, 1790f, 1800f);
        Engine.Run(1f);
        // One second of frames lowers the remaining time by about one second.
        Assert.InRange(limit - header.GetAdsLimitSeconds(), 0.95f, 1.05f);

        // During the cool-down the server gives no reward
        ads.TapButton();
        World.Settle();
        // Dia stays at 51, and the failed request shows the communication error.
        Assert.Equal(51, Params.userData.freeDia);
        Assert.Equal("通信エラーが発生しました。", PopupText);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J19_RestoreSaysWhenNothingIsKeptAndKeepsAPurchaseTheStoreRefuses()
    {
        MenuWorld.Open();
        // The restore button is given the dia shop object it belongs to.
        var shop = MenuWorld.Add<DiaContent>(Root, "DiaContent");
        MenuWorld.Add<RestoreButton>(Root, "RestoreButton").diaContentObject = shop.gameObject;
        Engine.Step();
        // The restore button stays on the dia shop after its first frame: the player taps it
        var restore = MenuWorld.Button(Kind.SHOP_DIA_RESTORE, Root.Find("RestoreButton").gameObject);
        // With no saved product id or receipt, restore answers at once.
        restore.TapButton();
        Assert.Equal("復元する購入情報はありません。", PopupText);
        // isConnecting stays false, so no request was started.
        Assert.False(Params.isConnecting);
        World.Popup.TapButton("OK");

        // A saved product id and receipt give restore something to send.
        PlayerPrefs.SetString(CommonDefine.PREFS_PRODUCTID_SAVE, "201");
        PlayerPrefs.SetString(CommonDefine.PREFS_RECEIPT_SAVE, "receipt-201");
        restore.TapButton();
        World.Settle();
        // The store refuses the receipt, and dia stays at 50.
        Assert.Equal(("購入が確認できませんでした。", "50"), (PopupText, MenuWorld.Find.headerDiaText.text));
        // The product id is still saved after the refusal.
        Assert.Equal("201", PlayerPrefs.GetString(CommonDefine.PREFS_PRODUCTID_SAVE));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Brings hp and the handgun to their maximum levels, then checks four refusals in order: two
    /// on the character screen, two on the weapon screen. None of them starts a request.
    /// </summary>
    [Fact]
    public void TrainingIsRefusedAtTheMaximumLevelBeforeTheCostAndWhenShortWithoutARequest()
    {
        MenuWorld.Open();
        // The server's debug reinforce (free) takes hp to level 10 and the handgun to 30; the magnum costs all the coin
        for (int i = 1; i < 10; i++) Server(105, "charaId", "001", "reinforceId", "001");
        for (int i = 1; i < 30; i++) Server(104, "weaponId", "01001");
        Server(19, "weaponId", "02001");

        var grid = TrainingScreen();
        var hp = grid.transform.Find("Item001").GetComponent<CharacterTrainingItem>();
        // At the maximum level the need-exp text is empty.
        Assert.Equal(("Lv.10", ""), (Text(hp, "CharacterLevelText"), Text(hp, "NeedExpText")));
        var errors = new List<string>();
        // Each Tap runs one tap, records the popup's main text and closes it, so the four refusals
        // can be compared in one assertion.
        void Tap(System.Action tap) { tap(); errors.Add(PopupText); World.Popup.TapButton("OK"); }
        // hp at level 10 is refused first. Item002 is then refused for lack of exp.
        Tap(hp.TapButton);
        Tap(grid.transform.Find("Item002").GetComponent<CharacterTrainingItem>().TapButton);

        var content = WeaponTrainingScreen();
        // The handgun row at level 30 hides its price area.
        Assert.False(content.transform.GetChild(0).Find("DetailFrame/PriceArea").gameObject.activeSelf);
        var view = content.transform.parent.parent.GetComponent<WeaponTrainingScrollView>();
        Tap(() => view.ReinforceWeaponConfirmation("01001"));
        Tap(() => view.ReinforceWeaponConfirmation("02001"));

        // The order follows the taps: hp at maximum, Item002 short of exp, handgun at maximum,
        // magnum short of coin.
        Assert.Equal(new[] { "レベルが最大のため、これ以上強化出来ません。", "強化に必要な経験値が足りません。", "レベルが最大のため、これ以上強化出来ません。", "強化に必要なコインが足りません。" }, errors);
        // None of the refusals left a request under way.
        Assert.False(Params.isConnecting);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheGachaListShowsTheExtraLevelsHeld()
    {
        MenuWorld.Open();
        var sceneObject = GameObject.Find("SceneObject").transform;
        // The list button sits under SceneObject, and its panel starts inactive.
        var list = OnButton<GachaList>(Kind.GACHA_LIST_TRUE, sceneObject);
        var panel = MenuWorld.Add<Text>(sceneObject, "GachaListPanel");
        panel.gameObject.SetActive(false);
        MenuWorld.Set(list.GetComponent<GachaList>(), "gachaListObj", panel.gameObject);
        MenuWorld.Set(list.GetComponent<GachaList>(), "gachaListText", panel);
        list.TapButton();
        World.Settle();
        // Each weapon gives a line of its name, two spaces, then +exLevel/5 and CRLF. A weapon not
        // held counts as 0, so its line ends "  +0/5".
        var expected = new[] { "01001", "02001", "03001", "04001", "05001", "06001" }.Select(id =>
            World.Common.mstData.mstWeaponPictureBook.Find(w => w.weaponId == id).weaponName + "  +" + (Params.userWeapon.Find(w => w.weaponId == id)?.exLevel ?? 0) + "/5\r\n");
        // The list ends with the rate line; 100 / 6 rounds to 16.7% for each weapon.
        Assert.Equal(string.Concat(expected) + "出現率 各16.7%", panel.text);
        Assert.True(panel.gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }
}

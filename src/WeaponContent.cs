/*
 * Runs the weapon shop list. Start builds a weaponId-to-kind map from master data, records the
 * latest cleared scenario, chapter and stage, and then requests the shop list from the server. The
 * list callback caches the entries, builds item prefabs for the current tab and shows the first
 * item's details. Tab changes filter the cached list by weaponId prefix without a new request.
 * Tapping an item shows its details; tapping the already shown, sellable item checks coins, asks
 * for confirmation and posts a purchase, after which user data is replaced and the list is fetched
 * again.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WeaponContent : SceneBase {

    /// <summary>
    /// Instantiated once per shop entry; it must carry a WeaponDetailButton and every child path
    /// used in WeaponListCreate.
    /// </summary>
    [SerializeField]
    private GameObject WeaponItemPrefabs;
    private GameObject Content;
    /// <summary>
    /// Weapon of the pending purchase. SelectWeaponBuy sets it, and WeaponBuy and RetryCheck read
    /// it later when their popups return.
    /// </summary>
    private string weaponId;
    /// <summary>
    /// Current tab as a WeaponType value; Start sets it to HANDGUN (1).
    /// </summary>
    private byte buttonIndex;
    private const string weaponImageAddr = "Weapon/";
    private const string weaponImageSPAddr = "Weapon/CHAPTER";
    /// <summary>
    /// Latest cleared progress computed in Start; WeaponListCreate uses it to lock entries.
    /// </summary>
    private int scenarioId;
    private int chapterId;
    private int stageId;
    /// <summary>
    /// Weapon whose details are shown now; a second tap on this same id is what can start a
    /// purchase.
    /// </summary>
    private string selectWeaponId;
    /// <summary>
    /// Set after the first successful list load, so ViewInit reveals the detail panel only once.
    /// </summary>
    private bool initFlag;

    /// <summary>
    /// Each value maps to a two-digit weaponId prefix in WeaponListTypeChange, so SUBMACHINEGUN (3)
    /// keeps ids starting with "03".
    /// </summary>
    private enum WeaponType : byte
    {
        HANDGUN = 1,
        MAGNUM = 2,
        SUBMACHINEGUN = 3,
        ASSAULTRIFLE = 4,
        SNIPERRIFLE = 5,
        SHOTGUN = 6,
    }

    /// <summary>
    /// Entries from the last successful list response; tab changes filter this cache.
    /// </summary>
    private List<MstShopWeapon> mstShopWeapons = new List<MstShopWeapon>();

    // <weaponId, weaponKindId>
    private Dictionary<string, string> weaponKind = new Dictionary<string, string>();
    private List<TblStage> tblStage = new List<TblStage>();

    // Use this for initialization
    public override void StartScene () {
    }

    void Start () {
        base.Start();
        // Add throws if master data repeats a weaponId. WeaponListCreate reads this map to pick
        // each item's image scale.
        foreach (MstWeapon item in commonObjectFind.mstData.mstWeapon)
        {
            weaponKind.Add(item.weaponId, item.weaponKindId);
        }
        foreach (TblStage item in commonObjectFind.commonParameters.userStage)
        {
            tblStage.Add(item);
        }

        // Every child of DetailParameter stays hidden until the first list load, when ViewInit
        // turns them back on.
        foreach (Transform child in GameObject.Find("DetailParameter").transform) {
                child.gameObject.SetActive(false);
            }

        // 現在の進行状況（クリア済みの最新ステージ）を取得する
        scenarioId = commonObjectFind.commonParameters.userStage.Where(x => x.clearFlg == "1").Max(x => x.scenarioId);
        // Progress is narrowed step by step: first the highest cleared scenario, then the highest
        // cleared chapter in it, then the highest cleared stage in that chapter. For example,
        // cleared (1,3,10) and (2,1,4) give scenario 2, chapter 1, stage 4. Max throws on an empty
        // sequence, so at least one cleared stage is needed.
        chapterId = commonObjectFind.commonParameters.userStage.Where(x => x.scenarioId == scenarioId && x.clearFlg == "1").Max(y => y.chapterId);
        stageId = commonObjectFind.commonParameters.userStage.Where(x => x.scenarioId == scenarioId && x.chapterId == chapterId && x.clearFlg == "1").Max(y => y.stageId);

        //生成する際の初期化
        buttonIndex = (byte)WeaponType.HANDGUN;
        Content = GameObject.Find("Content");
        // The request is asynchronous, so list building and ViewInit happen later in
        // CallbackGetShopWeaponList.
        GetShopWeaponList();
    }

    private void ViewInit()
    {
        // 最初の表示位置調整
        GameObject DetailParameter = transform.parent.parent.parent.Find("DetailParameter").gameObject;
        // DetailParameter is reached three parents up, so this hierarchy depth must stay as it is.
        DetailParameter.transform.Find("GunImage").GetComponent<Image>().enabled = true;//Viewに武器の画像を表示させる
        foreach (Transform child in DetailParameter.transform)
        {
            child.gameObject.SetActive(true);
        }
    }

    //コンテンツ作成後に購入処理を開始するか確認ダイアログを表示して購入する
    //購入のデータは変数weaponIdに保持する
    private void SelectWeaponBuy(string weaponId)
    {
        // Stored because WeaponBuy, called later by the confirmation popup, has no other way to
        // know the weapon.
        this.weaponId = weaponId;

        // 商品一覧に対象が存在するかチェックして、存在した場合はダイアログ表示して購入を開始する
        MstShopWeapon data = mstShopWeapons.Find(x => x.weaponId == this.weaponId);
        // CoinCheck returns true, after showing its own message, when the entry is missing or
        // coins fall short.
        if (CoinCheck(data))
        {
            return;
        }

        // The "#,0" format adds group separators, so 12000 becomes 12,000.
        string text = "コイン" + data.price.ToString("#,0") + "個を消費して購入します。";
        text = text + Environment.NewLine + "よろしいですか？";
        PopupArgs args = new PopupArgs();
        args.resourcePath = "Popup/Common/SmallYesNo";
        args.dicText.Add("Text", text);

        // WeaponBuy receives the popup's button kind, and only "OK" posts the purchase.
        commonObjectFind.popupManager.DisplayPopup<string>(args, WeaponBuy);
    }

    public void TapTabButton(byte buttonIndex)
    {
        //選択している武器タブを生成する
        if (this.buttonIndex != buttonIndex)
        {
            // Reselecting the current tab does nothing. Otherwise the old items are destroyed and
            // the new tab is built from the cache.
            foreach (Transform child in Content.transform) {
                Destroy(child.gameObject);
            }
            List<MstShopWeapon> weapons = WeaponListTypeChange(buttonIndex);
            // This must be set before WeaponDetailButton is called, because that method reads the
            // special effect from the list for this.buttonIndex.
            this.buttonIndex = buttonIndex;
            WeaponListCreate(weapons);
            // 先頭の武器の詳細情報を表示する
            WeaponDetailButton(weapons.First().weaponId, false, 0);
            // Showing the first entry also makes it selectWeaponId, so a single tap on it with
            // sellFlag true goes straight to purchase. First throws if the tab has no entries. The
            // item is found by its weaponId name.
            GameObject.Find(weapons.First().weaponId).GetComponent<WeaponDetailButton>().ActiveSpriteChange();/*タブが変わるごとにwkspriteが消えるの使用武器画像を選択する処理*/
            // A value of 1 scrolls the list to the top.
            GameObject.Find("ScrollView").GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
        }
    }

    /// <summary>
    /// 引数の武器の情報を画面に反映する
    /// </summary>
    /// <param name="weaponId">選択した武器のID</param>
    public void WeaponDetailButton(string weaponId, bool sellFlag = false, int index = 0)
    {

        // A tap on a different weapon refreshes the panel. A tap on the weapon already shown goes
        // to purchase only when sellFlag is true, and otherwise changes nothing.
        if (selectWeaponId != weaponId)
        {
            //選択した武器のデータを受け取り画面の表示部分に反映する
            MstWeapon data = commonObjectFind.mstData.mstWeapon.Find(x => x.weaponId == weaponId);
            GameObject DetailParameter = transform.parent.parent.parent.Find("DetailParameter").gameObject;

            DetailParameter.transform.Find("GunImage").GetComponent<Image>().sprite = Resources.Load<Sprite>(weaponImageAddr + weaponId);

            //武器ごとで大きさを調整する
            switch (data.weaponKindId)
            {
                // Scale depends on weapon kind: kinds 1 and 2 are drawn at half size, kind 3 at
                // 0.8, and kinds 4 to 6 at full size. Any other kind keeps the previous scale.
                case "1":
                case "2":
                    DetailParameter.transform.Find("GunImage").transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    break;
                case "3":
                    DetailParameter.transform.Find("GunImage").transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                    break;
                case "4":
                case "5":
                case "6":
                    DetailParameter.transform.Find("GunImage").transform.localScale = new Vector3(1f, 1f, 1f);
                    break;
                default:
                    break;
            }

            // SetParameterText takes each value by ref, which compiles only because these
            // MstWeapon members are fields.
            SetParameterText(ref DetailParameter, "nameText", ref data.weaponName);
            SetParameterText(ref DetailParameter, "ParameterLeft/HitPoint/HitPointLabelText", ref data.hp);
            SetParameterText(ref DetailParameter, "ParameterLeft/Cost/CostLabelText", ref data.cost);
            SetParameterText(ref DetailParameter, "ParameterLeft/CoolTime/CooltimeLabelText", ref data.coolTime);
            SetParameterText(ref DetailParameter, "ParameterMiddle/Attack/AttackLabelText", ref data.attack);
            SetParameterText(ref DetailParameter, "ParameterMiddle/Throuugh/ThrouughLabelText", ref data.throughCount);
            SetParameterText(ref DetailParameter, "ParameterMiddle/LoadingSpeed/LoadingSpeedLabelText", ref data.reloadInterval);
            SetParameterText(ref DetailParameter, "ParameterRight/RangeDistance/RangeDistanceLabelText", ref data.range);
            // Any exception in this block, such as an index past the end of the list, is caught
            // and ignored, and the badge is left as it was.
            try
            {
                // index is the item's position in this tab's list, as set in WeaponListCreate, so
                // it points to the same entry as weaponId.
                List<MstShopWeapon> thisTypeWeapons = WeaponListTypeChange(buttonIndex);
                if ((thisTypeWeapons != null) && (thisTypeWeapons[index].specialEffectsChapterId != 0))
                {
                    // 特殊効果が存在する場合
                    DetailParameter.transform.Find("SpeciaEffectsImage").GetComponent<Image>().sprite = Resources.Load<Sprite>(weaponImageSPAddr + thisTypeWeapons[index].specialEffectsChapterId + "SP");
                    // Alpha 1 shows the badge loaded from Weapon/CHAPTER plus the chapter id plus
                    // SP, so chapter 3 gives Weapon/CHAPTER3SP. Alpha 0 hides the badge but keeps
                    // its sprite.
                    DetailParameter.transform.Find("SpeciaEffectsImage").GetComponent<Image>().color = new Color(1, 1, 1, 1);
                }
                else
                {
                    // 特殊効果が存在しない場合
                    DetailParameter.transform.Find("SpeciaEffectsImage").GetComponent<Image>().color = new Color(1, 1, 1, 0);
                }
            }
            catch(Exception)
            {
            }
        }
        else if (sellFlag)
        {
            //前回選択と今回の選択が同じなら購入処理
            SelectWeaponBuy(weaponId);
        }
        // Updated on every call, so the next tap on the same id counts as the second tap.
        selectWeaponId = weaponId;//現在選択しているもの
    }

    //***************************************************
    //    武器一覧取得処理
    //***************************************************
    //武器IDとショップシンボル名を武器一覧から検索し、画面表示用の一覧をセット

    private void GetShopWeaponList()
    {
        // リクエストデータを作成
        var sendValue = new GetShopWeaponAPIData();

        // サーバーに送信
        PostWebRequest<GetShopWeaponAPIData.Response>(sendValue, CallbackGetShopWeaponList);
    }

    // 武器一覧取得APIのコールバック
    private void CallbackGetShopWeaponList(GetShopWeaponAPIData.Response res)
    {
        if (res.result == false)
        {
            // ErrorCheck is given GetShopWeaponListErr, which offers a retry popup.
            CommonFunction.ErrorCheck(res.errCode, GetShopWeaponListErr);
            return;
        }

        // The cache is replaced rather than appended to, so a fetch after a purchase doesn't
        // duplicate entries.
        if (mstShopWeapons.Any())
        {
            mstShopWeapons.Clear();
        }
        mstShopWeapons.AddRange(res.itemList);

        // 画面に表示する
        List<MstShopWeapon> weapons = WeaponListTypeChange(buttonIndex);
        // The current tab is rebuilt, so a fetch after buying stays on the same tab.
        WeaponListCreate(weapons);
        // 先頭の武器の詳細情報を表示する
        WeaponDetailButton(weapons.First().weaponId, false, 0);
        GameObject.Find(weapons.First().weaponId).GetComponent<WeaponDetailButton>().ActiveSpriteChange();/*タブが変わるごとにwkspriteが消えるの使用武器画像を選択する処理*/

        if(!initFlag)
        {
            ViewInit();
            initFlag = true;
        }
    }

    // 武器一覧取得失敗時のエラー処理
    private void GetShopWeaponListErr(string kind)
    {
        // リトライの確認ポップアップを出す
        PopupArgs args = new PopupArgs();
        args.resourcePath = "Popup/Common/SmallYesNo";
        args.dicText.Add("Text", "リトライしますか？");

        // The answer goes to PurchaseRetryCheck: OK requests the list again, and any other answer
        // changes to MenuShop.
        CommonObjectFind.GetCommonObjectFind().popupManager.DisplayPopup<string>(args, PurchaseRetryCheck);
    }
    
    /// <summary>
    /// OK runs SelectWeaponBuy again with the stored weaponId, repeating the coin check and the
    /// confirmation; any other answer changes to MenuWeaponBuy.
    /// </summary>
    private void RetryCheck(string kind)
    {
        //「OK」ボタンを押した時のみリトライ
        if (kind == "OK")
        {
            SelectWeaponBuy(weaponId);
        }
        else
        {
            // リトライしないでメニューに戻る
            MenuObjectFind.GetMenuObjectFind().menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuWeaponBuy);
        }
    }

    //***************************************************
    //
    //    武器購入処理
    //
    //***************************************************

    private void WeaponBuy(string kind)
    {
        // OK押下時処理
        if (kind == "OK")
        {
            var sendValue = new PurchaseWeaponAPIData();
            // The request carries only the stored weaponId; coins were already compared in
            // CoinCheck before the popup opened.
            sendValue.SetRequest("weaponId", weaponId);

            // サーバーに送信
            PostWebRequest<PurchaseWeaponAPIData.Response>(sendValue, CallbackPurchaseWeapon);
        }
    }

    // 購入に必要なコイン
    private bool CoinCheck(MstShopWeapon data)
    {
        // A return of true stops the purchase. data is null when weaponId is not in the cached
        // shop list.
        if (data == null)
        {
            // 存在しない場合は商品が選択されていないので、通知して終了する
            PopupArgs args = new PopupArgs();
            args.resourcePath = "Popup/Common/Small";
            args.dicText.Add("Text", "存在しない商品が選択されました。");

            commonObjectFind.popupManager.DisplayPopup<string>(args, null);
            return true;
        }
        
        // 所持しているコインの枚数をチェック
        int needcoin = data.price;
        int nowcoin = commonObjectFind.commonParameters.userData.coin;
        // Equal amounts pass, so 500 coins can buy a weapon priced 500.
        if (nowcoin < needcoin)
        {
            CommonFunction.ErrorCheck("EC0008", null);
            return true;
        }
        return false;
    }

    private void CallbackPurchaseWeapon(PurchaseWeaponAPIData.Response res)
    {
        if (res.result == false)
        {
            // A failed purchase goes to GetShopWeaponPurchaseErr, whose retry popup passes its
            // answer to RetryCheck.
            CommonFunction.ErrorCheck(res.errCode, GetShopWeaponPurchaseErr);
            return;
        }

        // 正常時ポップアップを表示
        Debug.Log("武器購入成功!");
        PopupArgs args = new PopupArgs();
        args.resourcePath = "Popup/Common/Small";
        args.dicText.Add("Text", "購入しました");

        CommonObjectFind.GetCommonObjectFind().popupManager.DisplayPopup<string>(args, null);

        //プレイヤーデータ更新
        commonObjectFind.commonParameters.userData = res.userData;
        // User data and owned weapons are replaced as a whole by the server response.
        commonObjectFind.commonParameters.userWeapon = res.weaponPossession;

        //武器一覧再取得
        foreach (Transform child in Content.transform) {
            Destroy(child.gameObject);
        }
        // The list is requested again, so the bought weapon shows as owned once the new response
        // arrives.
        GetShopWeaponList();

        //全メニュー共通部分
        //ヘッダー情報更新
        MenuObjectFind.GetMenuObjectFind().menuHeaderManager.UpdateHeaderInfo();
    }

    // 購入に失敗したらリトライする
    private void GetShopWeaponPurchaseErr(string kind)
    {
        PopupArgs args = new PopupArgs();
        args.resourcePath = "Popup/Common/SmallYesNo";
        args.dicText.Add("Text", "リトライしますか？");

        CommonObjectFind.GetCommonObjectFind().popupManager.DisplayPopup<string>(args, RetryCheck);
    }

    private void PurchaseRetryCheck(string kind)
    {
        //「OK」ボタンを押した時のみリトライ
        if (kind == "OK")
        {
            GetShopWeaponList();
        }
        else
        {
            // リトライしないでメニューに戻る
            MenuObjectFind.GetMenuObjectFind().menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuShop);
        }
    }

    //引数parentにあるオブジェクトのtargettextの先にある要素にvlueの値を格納する
    private void SetParameterText<T>(ref GameObject detailObj, string targettext, ref T value)
    {
        // targettext is a child path relative to detailObj; a null value throws on ToString.
        detailObj.transform.Find(targettext).GetComponent<Text>().text = value.ToString();
    }

    //渡されたリストの当、コンテンツ内に生成する
    private void WeaponListCreate(List<MstShopWeapon> weapons)
    {
        Debug.Log("武器リスト取得成功!");
        Debug.Log("####################");
        // itemIndex counts the loop, so weapons[itemIndex] is always the current entry.
        int itemIndex = 0;
        foreach (MstShopWeapon weaponList in weapons)
        {
            GameObject gObj = null;
            // Items are created under this object and must stay its direct children, since
            // WeaponDetailButton looks for WeaponContent on its parent.
            gObj = Instantiate(WeaponItemPrefabs, transform, false);

            gObj.transform.Find("DetailFrame/PriceArea/CoinIcon/PriceText").GetComponent<Text>().text = weaponList.price.ToString("#,0");
            gObj.transform.Find("Mask/UnlockArea/UnlockText").GetComponent<Text>().text = "Chapter " + weaponList.chapterId.ToString() + " CLEAR";
            
            // ラベルの文言設定
            gObj.transform.Find("Mask/UnlockArea/UnlockTextLabel").GetComponent<Text>().text = StringDefine.GUN_UNLOOK_CONDITION_LABEL;
            // プレハブの武器画像のみを上書き
            gObj.transform.Find("GunImage").GetComponent<Image>().sprite = Resources.Load<Sprite>(weaponImageAddr + weaponList.weaponId);
            //武器ごとで大きさを調整する
            switch (weaponKind[weaponList.weaponId])
            {
                // Same kind-based scale as the detail panel; the weaponKind lookup throws if a
                // shop entry's id is missing from master data.
                case "1":
                case "2":
                    gObj.transform.Find("GunImage").transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    break;
                case "3":
                    gObj.transform.Find("GunImage").transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                    break;
                case "4":
                case "5":
                case "6":
                    gObj.transform.Find("GunImage").transform.localScale = new Vector3(1f, 1f, 1f);
                    break;
                default:
                    break;
            }

            if (weaponList.specialEffectsChapterId != 0)
            {
                // 特殊効果が存在する場合
                gObj.transform.Find("ChapterSpeciaEffectsImage").GetComponent<Image>().sprite = Resources.Load<Sprite>(weaponImageSPAddr + weapons[itemIndex].specialEffectsChapterId + "SP");
                gObj.transform.Find("ChapterSpeciaEffectsImage").GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            else
            {
                // 特殊効果が存在しない場合
                gObj.transform.Find("ChapterSpeciaEffectsImage").GetComponent<Image>().color = new Color(1, 1, 1, 0);
            }

            // Sellable by default; the branches below clear this for owned or locked entries.
            gObj.GetComponent<WeaponDetailButton>().sellFlag = true;
            //すでにレベルがある=所持状態のため、各購入武器のボタン、テキストを非活性にしてタップを取れなくする
            if (weaponList.level != 0)
            {
                // A level other than 0 marks an owned weapon, which is covered by the mask and its
                // Unlock child.
                gObj.transform.Find("Mask").gameObject.SetActive(true);
                gObj.transform.Find("Mask/UnlockArea").gameObject.SetActive(true);
                gObj.transform.Find("Mask/UnlockArea/Unlock").gameObject.SetActive(true);
                gObj.GetComponent<WeaponDetailButton>().sellFlag = false;
            }
            else if (scenarioId < weaponList.scenarioId || (scenarioId == weaponList.scenarioId && chapterId < weaponList.chapterId) || 
            (weaponList.scenarioId == scenarioId && weaponList.chapterId == chapterId && stageId != 10))
            {
                // Locked when the weapon's scenario is past progress, its chapter is past progress
                // in the same scenario, or it is in the current chapter while stageId is not 10.
                // With progress scenario 1, chapter 2, stage 10, chapter 2 entries are sellable
                // and chapter 3 entries are locked; at stage 7, chapter 2 entries are locked too.
                gObj.transform.Find("Mask").gameObject.SetActive(true);
                gObj.transform.Find("Mask/UnlockArea").gameObject.SetActive(true);
                gObj.transform.Find("Mask/UnlockArea/UnlockTextLabel").gameObject.SetActive(true);
                gObj.transform.Find("Mask/UnlockArea/UnlockText").gameObject.SetActive(true);
                gObj.GetComponent<WeaponDetailButton>().sellFlag = false;
            }

            //sellFlagを切り替えることによって、ボタンとして機能させるか、タップをキャンセルする動作をさせる

            gObj.GetComponent<WeaponDetailButton>().weaponId = weaponList.weaponId;
            // Named by weaponId so callers can find the item with GameObject.Find.
            gObj.name = weaponList.weaponId;
            gObj.GetComponent<WeaponDetailButton>().index = itemIndex;
            itemIndex++;
        }

        // 購入可能な武器の数を反映する
        GameObject.Find("WeaponSum").GetComponent<Text>().text = (weapons.Where(x => x.level == 0)).Count().ToString();

        // WeaponSum above counts every level 0 entry in the tab, locked ones included.
        Debug.Log("####################");
    }

    //押したタブのタイプの武器を選択する
    private List<MstShopWeapon> WeaponListTypeChange(byte typeIndex)
    {
        // Stays null if typeIndex is outside 1 to 6, since no case matches.
        List<MstShopWeapon> weapons = null;
        switch ((WeaponType) Enum.ToObject(typeof(WeaponType), typeIndex))
        {
            case WeaponType.HANDGUN:
                // ToList builds a new list on every call, so the result no longer depends on the
                // cache after it is returned.
                weapons = mstShopWeapons.Where(x => x.weaponId.StartsWith("01")).ToList();
                break;
            case WeaponType.MAGNUM:
                weapons = mstShopWeapons.Where(x => x.weaponId.StartsWith("02")).ToList();
                break;
            case WeaponType.SUBMACHINEGUN:
                weapons = mstShopWeapons.Where(x => x.weaponId.StartsWith("03")).ToList();
                break;
            case WeaponType.ASSAULTRIFLE:
                weapons = mstShopWeapons.Where(x => x.weaponId.StartsWith("04")).ToList();
                break;
            case WeaponType.SNIPERRIFLE:
                weapons = mstShopWeapons.Where(x => x.weaponId.StartsWith("05")).ToList();
                break;
            case WeaponType.SHOTGUN:
                weapons = mstShopWeapons.Where(x => x.weaponId.StartsWith("06")).ToList();
                break;
        }

        return weapons;
    }
}

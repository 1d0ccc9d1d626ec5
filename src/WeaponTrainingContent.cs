/*
 * Builds a scrolling list of the player's owned weapons for one weapon-category tab, shows the
 * selected weapon's stats in a separate detail panel, and writes weapon-edit slot choices to
 * PlayerPrefs. Start caches master and user data, sets tab 1 and builds the first list. A tab
 * change or UpdateList destroys the existing rows, then filters through WeaponListTypeChange and
 * rebuilds through WeaponListCreate. It then re-selects a weapon through WeaponDetailButton, which
 * remembers selectedWeaponId so a second tap on the same weapon opens the reinforcement
 * confirmation instead. Each row's WeaponTrainingItem keeps its possession record, swaps sibling
 * backgrounds on tap and forwards the id to the WeaponTrainingContent on its parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WeaponTrainingContent : SceneBase
{
    #region 編集用
    /// <summary>
    /// Instantiated once per list row; it must carry WeaponTrainingItem and Image components and
    /// the child paths used in WeaponListCreate ("GunImage", "DetailFrame/...").
    /// </summary>
    [SerializeField] GameObject WeaponItemPrefabs;

    /// <summary>
    /// Parent of the row objects, found by name in Start; its children are destroyed before every
    /// rebuild.
    /// </summary>
    private GameObject Content;

    string weaponId;


    /// <summary>
    /// Currently shown tab, matched against WeaponType values 1 to 6; it starts at 1 and a rebuild
    /// on tab tap happens only when it changes.
    /// </summary>
    private byte buttonIndex;

    /// <summary>
    /// Each value selects a weapon-id prefix in WeaponListTypeChange, e.g. ASSAULTRIFLE = 4 keeps
    /// ids starting with "04".
    /// </summary>
    private enum WeaponType : byte
    {
        HANDGUN = 1,
        MAGNUM,
        SUBMACHINEGUN,
        ASSAULTRIFLE,
        SNIPERRIFLE,
        SHOTGUN,
    }

    /// <summary>
    /// Weapon sprites load from Resources at this prefix plus the weapon id.
    /// </summary>
    private const string weaponImageAddr = "Weapon/";
    /// <summary>
    /// Chapter sprites load from this prefix plus chapterId plus "SP", e.g. chapter 3 gives
    /// "Weapon/CHAPTER3SP".
    /// </summary>
    private const string weaponImageSPAddr = "Weapon/CHAPTER";

    /// <summary>
    /// プレイヤーが持つ武器一覧
    /// </summary>
    private List<TblWeaponPossession> tblWeaponPossession = new List<TblWeaponPossession>();
    /// <summary>
    /// 武器名取得用
    /// </summary>
    private Dictionary<string, string> weaponName = new Dictionary<string, string>();
    /// <summary>
    /// ユーザーの所持しているチャプター
    /// </summary>
    private List<TblStage> tblStage = new List<TblStage>();
    private int scenarioId;
    private int chapterId;
    private int stageId;

    /// <summary>
    /// The edit-slot weapon ids, with one entry replaced and then comma-joined by WeaponSet.
    /// </summary>
    private string[] weaponIdAry;

    /// <summary>
    /// Position in weaponIdAry to overwrite, taken from MenuParameters.editDetailIndex.
    /// </summary>
    private int weaponEditIndex;

    /// <summary>
    /// 選択した武器のid保存
    /// </summary>
    private string selectedWeaponId;

    #endregion

    /// <summary>
    /// タブ選択ボタンの親
    /// </summary>
    public Transform tabParent;

    public override void StartScene()
    {
    }

    /// <summary>
    /// Data must be cached and buttonIndex set before the first list is built, because the filter
    /// reads buttonIndex.
    /// </summary>
    private void Start()
    {
        base.Start();

        //武器名情報を保存
        foreach (MstWeaponPictureBook tmp in commonObjectFind.mstData.mstWeaponPictureBook)
        {
            // Dictionary.Add throws on a repeated weaponId, so the picture-book master must list
            // each weapon once.
            weaponName.Add(tmp.weaponId, tmp.weaponName);
        }

        //所持ステージ情報を保存
        foreach (TblStage tmp in commonObjectFind.commonParameters.userStage)
        {
            tblStage.Add(tmp);
        }

        // Tab 1 is HANDGUN, so the initial list shows ids starting with "01".
        buttonIndex = 1;

        //リストの親要素
        Content = GameObject.Find("Content");

        // Builds the first list and shows the detail of its first weapon, if any.
        GetShopWeaponList("-1");
    }

    public void TapBuyButton(string weaponId)
    {
        // The scroll view is expected exactly two parents up; any other hierarchy gives a null
        // component here.
        this.transform.parent.parent.GetComponent<WeaponTrainingScrollView>().ReinforceWeaponConfirmation(weaponId);

    }
    #region 編集用
    /// <summary>
    /// Any result other than "OK" leaves the stored edit unchanged.
    /// </summary>
    public void WeaponEditResult(string result)
    {
        //OKの場合のみ対象箇所の書き換えを反映させて編集に戻る
        if (result == "OK")
        {
            weaponIdAry = CommonFunction.GetWeaponEdit();
            weaponEditIndex = MenuParameters.editDetailIndex;
            // editDetailIndex must be inside the array returned by GetWeaponEdit, or this
            // assignment throws.
            weaponIdAry[weaponEditIndex] = selectedWeaponId;

            // Persists the changed array and returns to the edit menu.
            WeaponSet();
        }
    }

    /// <summary>
    /// プレイヤーの武器編集情報を書き換える
    /// </summary>
    public void WeaponSet()
    {
        //初期化
        string OptionText = null;

        //格納先（武器編成番号）を取得
        switch (PlayerPrefs.GetInt("WeaponEditIndex"))
        {
            // Slot numbers 1 to 5 map to PlayerPrefs keys "WeaponEdit1" to "WeaponEdit5".
            case 1:
                OptionText = "WeaponEdit1";
                break;
            case 2:
                OptionText = "WeaponEdit2";
                break;
            case 3:
                OptionText = "WeaponEdit3";
                break;
            case 4:
                OptionText = "WeaponEdit4";
                break;
            case 5:
                OptionText = "WeaponEdit5";
                break;
            default:
                Debug.LogError("エラー：存在しない編成番号が選択されています");
                break;
        }

        // Ids are stored comma-joined, e.g. {"0101","0203"} becomes "0101,0203".
        PlayerPrefs.SetString(OptionText, string.Join(",", weaponIdAry));

        //PlayerPrefsに保存されている値を利用
        MenuObjectFind.GetMenuObjectFind().menuScene.
            StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuWeaponEdit);
    }
    #endregion

    /// <summary>
    /// タブ選択ボタンタップ時処理
    /// </summary>
    /// <param name="buttonIndex"></param>
    public void TapTabButton(byte buttonIndex)
    {
        // Tapping the tab already shown does nothing, which avoids a needless rebuild.
        if (this.buttonIndex != buttonIndex)
        {
            this.buttonIndex = buttonIndex;

            //既に表示している子要素を削除
            foreach (Transform child in Content.transform)
            {
                // Unity's Destroy is deferred to the end of the frame, so old rows still exist
                // while the new rows are created in this call.
                Destroy(child.gameObject);
            }

            List<TblWeaponPossession> weapons = WeaponListTypeChange(buttonIndex);

            WeaponListCreate(weapons);

            //選択武器の詳細説明を表示
            if (0 < weapons.Count)
            {
                // Selecting the first row keeps the detail panel in step with the highlighted
                // first item.
                WeaponDetailButton(weapons.First().weaponId);
            }

            //スクロールビューを上へ戻す
            GameObject.Find("ScrollView").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
        }
    }

    /// <summary>
    /// 武器詳細ボタン押下時処理
    /// </summary>
    /// <param name="weaponId">武器ID</param>
    public void WeaponDetailButton(string weaponId)
    {
        //選択中の武器を再度タップした場合は強化確認へ
        if (weaponId == selectedWeaponId)
        {
            // A second tap on the selected weapon skips the redraw and opens the reinforcement
            // confirmation.
            TapBuyButton(weaponId);
            return;
        }

        List<TblWeaponPossession> weaponPossession = commonObjectFind.commonParameters.userWeapon.Where(x => x.weaponId == weaponId).ToList();

        //選択した武器を所持していない場合は注意を促す
        if (weaponPossession.Count == 0)
        {
            Debug.LogWarning("選択した武器は所持していません");
            // Returns before selectedWeaponId is updated, so the previous selection stays in
            // effect.
            return;
        }

        TblWeaponPossession userWeapon = weaponPossession[0];

        var mstWeapon = commonObjectFind.mstData.mstWeapon.Find(x => x.weaponId == weaponId);

        GameObject weaponDetailParameter = transform.parent.parent.parent.
            Find("DetailParameter").gameObject;

        // The weapon sprite is loaded by id, as in the list rows.
        weaponDetailParameter.transform.Find("GunImage").
            GetComponent<Image>().sprite = Resources.Load<Sprite>(weaponImageAddr + weaponId);

        //武器種別に応じて画像サイズを変更
        if (weaponId.StartsWith("04") || weaponId.StartsWith("05") || weaponId.StartsWith("06"))
        {
            weaponDetailParameter.transform.Find("GunImage").transform.localScale =
                new Vector3(1.0f, 1.0f, 1);
        }
        else if (weaponId.StartsWith("03"))
        {
            weaponDetailParameter.transform.Find("GunImage").transform.localScale =
                new Vector3(0.8f, 0.8f, 1);
        }
        else
        {
            weaponDetailParameter.transform.Find("GunImage").transform.localScale =
                new Vector3(0.5f, 0.5f, 1);
        }

        int weaponCost;
        float weaponCoolTime;
        // Cost and cool time come from the weapon's ex level, and damage, HP and reload time from
        // its level.
        CommonFunction.GetWeaponCostAndCoolTime_ByWeaponExLevel(mstWeapon, userWeapon,
            out weaponCost, out weaponCoolTime);

        float weaponDamage, weaponHp, weaponReloadtime;
        CommonFunction.GetSoldierParameter_ByWeaponLevel(mstWeapon, userWeapon,
             out weaponDamage, out weaponHp, out weaponReloadtime);

        // exLevel 0はdisplayしない
        var weaponExLevel = string.Empty;
        if (0 < weaponPossession[0].exLevel)
        {
            weaponExLevel = "+" + weaponPossession[0].exLevel;
        }

        //レベル
        int weaponLevel = weaponPossession[0].level;
        //HP
        int weaponHP = Mathf.CeilToInt(weaponDamage);
        //攻撃力
        int weaponAttack = Mathf.CeilToInt(weaponHp);
        //クールタイム/ 再装填時間
        string weaponCool = ((Mathf.CeilToInt(weaponCoolTime * 10.0f) * 1.0f) / 10.0f).ToString("F1");
        // Cool time, reload time and range are rounded up to one decimal: 1.23 becomes
        // CeilToInt(12.3) = 13, then 1.3, then "1.3".
        string weaponLoading = ((Mathf.CeilToInt(weaponReloadtime * 10.0f) * 1.0f) / 10.0f).ToString("F1");
        //射程距離
        string weaponRange = ((Mathf.CeilToInt(mstWeapon.range * 10.0f) * 1.0f) / 10.0f).ToString("F1");

        // Each path is relative to DetailParameter and must end in a Text component.
        SetParameterText<string>(ref weaponDetailParameter, "nameText",
            ref   mstWeapon.weaponName);
        SetParameterText<int>(ref weaponDetailParameter, "levelText", ref weaponLevel);
        // The empty string clears the label when exLevel is 0, so "+0" is never shown.
        SetParameterText<string>(ref weaponDetailParameter, "exLevelText", ref weaponExLevel);
        SetParameterText<int>(ref weaponDetailParameter, "ParameterLeft/HitPoint/HitPointLabelText", ref weaponHP);
        SetParameterText<int>(ref weaponDetailParameter, "ParameterLeft/Cost/CostLabelText", ref weaponCost);
        SetParameterText<string>(ref weaponDetailParameter, "ParameterLeft/CoolTime/CooltimeLabelText", ref weaponCool);

        SetParameterText<int>(ref weaponDetailParameter, "ParameterMiddle/Attack/AttackLabelText", ref weaponAttack);
        SetParameterText<int>(ref weaponDetailParameter, "ParameterMiddle/Throuugh/ThrouughLabelText", ref mstWeapon.throughCount);
        SetParameterText<string>(ref weaponDetailParameter, "ParameterMiddle/LoadingSpeed/LoadingSpeedLabelText", ref weaponLoading);

        SetParameterText<string>(ref weaponDetailParameter, "ParameterRight/RangeDistance/RangeDistanceLabelText", ref weaponRange);

        //スペシャルキャラの人物取得
        List<MstWeaponSuicideAttack> suicideWeapon = CommonObjectFind.GetCommonObjectFind()
            .mstData.mstWeaponSuicideAttack.Where(x => x.weaponId == weaponId).ToList();

        // Logs how many suicide-attack master rows name this weapon.
        Debug.Log("該当するチャプターの数:" + suicideWeapon.Count);

        //スペシャルキャラを順序立てる
        List<MstWeaponSuicideAttack> suicideWeaponOrdered = suicideWeapon.OrderBy(x => x.scenarioId).ThenBy(x => x.chapterId).ToList();

        //出現チャプターが0以上のときチャプター画像を設定
        if (0 < suicideWeaponOrdered.Count && suicideWeaponOrdered[0].chapterId != 0)
        {
            GameObject.Find("SpeciaEffectsImage").GetComponent<Image>().sprite =
              Resources.Load<Sprite>(weaponImageSPAddr + suicideWeaponOrdered[0].chapterId + "SP");
            GameObject.Find("SpeciaEffectsImage").GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        //出現チャプターが０のとき画像を非表示にする
        else
        {
            GameObject.Find("SpeciaEffectsImage").GetComponent<Image>().sprite = null;
            GameObject.Find("SpeciaEffectsImage").GetComponent<Image>().color = new Color(0, 0, 0, 0);

        }

        // Recorded last, so only a weapon whose detail was actually shown can trigger the
        // second-tap confirmation.
        this.selectedWeaponId = weaponId;

    }

    /// <summary>
    /// 武器一覧を取得し生成
    /// </summary>
    private void GetShopWeaponList(string defaultWeaponId)
    {
        // The shared user weapon list is appended to the empty cache; UpdateList later points the
        // cache at this same list object.
        List<TblWeaponPossession> newWeaponPossession = commonObjectFind.commonParameters.userWeapon;

        //プレイヤーが持っている武器を格納する
        tblWeaponPossession.AddRange(newWeaponPossession);

        //武器一覧生成
        {
            // カテゴリによって分岐したものをリストに格納する
            List<TblWeaponPossession> weapons = WeaponListTypeChange(buttonIndex);

            //リストを生成
            WeaponListCreate(weapons);

            //先頭の武器の詳細説明を表示
            if (0 < weapons.Count)
            {
                WeaponDetailButton(weapons.First().weaponId);
            }
        }
    }

    /// <summary>
    /// 再リスト生成
    /// </summary>
    public void UpdateList()
    {
        // The local position is saved and restored around the rebuild so the visible list offset
        // is unchanged afterwards.
        Vector3 position = this.transform.localPosition;

        //最新プレイヤー武器情報取得
        tblWeaponPossession = commonObjectFind.commonParameters.userWeapon;

        //既に表示している子要素を削除
        foreach (Transform child in Content.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        List<TblWeaponPossession> tmpList = WeaponListTypeChange(buttonIndex);

        // selectedWeaponId is then swapped to "1" before calling WeaponDetailButton with the old
        // id; without the swap the call would take the second-tap path to reinforcement instead of
        // redrawing the stats.
        WeaponListCreate(tmpList);
        // UI位置を戻す
        this.transform.localPosition = position;

        //目的　：編成の詳細情報を書き換える
        //設定1 ：選択中の武器IDを一時的に格納
        string selectWeaponId = this.selectedWeaponId;
        //設定2 ：意図的に異なる文字列を挿入
        this.selectedWeaponId = "1";
        //目的  ：詳細ボタンに一時保存したものをもって反映させる
        this.WeaponDetailButton(selectWeaponId);
    }

    /// <summary>
    /// タブボタンの初期状態を決定する処理
    /// </summary>
    /// <param name="initButtonIndex">初期状態でオンにするボタンのインデックス</param>
    private void ChangeTabInitState(byte initButtonIndex)
    {
        // タブの子要素を走査
        foreach (Transform tab in tabParent)
        {
            // Tab children without a WeaponEditSelectTabButton are skipped.
            var weaponEditSelectTabButton = tab.GetComponent<WeaponEditSelectTabButton>();

            // タブボタンを持っていない場合はスキップ
            if (null == weaponEditSelectTabButton)
            {
                continue;
            }

            // 引数と同じならアクティブボタンに切り替える
            if (weaponEditSelectTabButton.buttonIndex == initButtonIndex)
            {
                // Only the tab whose index matches gets the active sprite; all others get the
                // inactive one.
                tab.GetComponent<Image>().sprite = weaponEditSelectTabButton.activeButton;
            }
            else
            {
                tab.GetComponent<Image>().sprite = weaponEditSelectTabButton.notActiveButton;
            }
        }
    }

    /// <summary>
    /// 更新するテキストを書き換える
    /// </summary>
    /// <typeparam name="T">値の型</typeparam>
    /// <param name="detailObj">詳細情報を保持するオブジェクト</param>
    /// <param name="targettext">更新する値の在り処</param>
    /// <param name="value">更新する値</param>
    private void SetParameterText<T>(ref GameObject detailObj, string targettext, ref  T value)
    {
        // Finds the Text component by relative path and writes value.ToString(); a missing path or
        // component throws.
        detailObj.transform.Find(targettext).
            GetComponent<Text>().text = value.ToString();
    }

    /// <summary>
    /// 武器一覧を表示する
    /// </summary>
    /// <param name="weapons">リストにする武器情報</param>
    private void WeaponListCreate(List<TblWeaponPossession> weapons)
    {
        // Only the first created row is highlighted, matching the first-weapon detail shown by the
        // callers.
        bool activeFirst = true;
        Debug.Log("武器リスト取得成功!");
        Debug.Log("####################");

        foreach (var value in weapons)
        {
            GameObject weaponImage = UnityEngine.Object.Instantiate(WeaponItemPrefabs);
            // worldPositionStays is false, so the prefab keeps its local layout under the new
            // parent.
            weaponImage.transform.SetParent(this.transform, false);
            // Stores the possession record so the row can send its id back when tapped.
            weaponImage.GetComponent<WeaponTrainingItem>().SetParameter(value);

            weaponImage.transform.Find("DetailFrame/LevelArea/LevelValue").
                GetComponent<Text>().text = value.level.ToString();

            //HPが増えるExレベル0のときは表示しない
            if (0 < value.exLevel)
            {
                // For example, exLevel 2 shows "+2".
                weaponImage.transform.Find("DetailFrame/LevelArea/ExLevelValue").
               GetComponent<Text>().text = "+" + value.exLevel.ToString();
            }
            else
            {
                weaponImage.transform.Find("DetailFrame/LevelArea/ExLevelValue").
                 GetComponent<Text>().text = string.Empty;
            }

            //スペシャルキャラの人物取得
            List<MstWeaponSuicideAttack> suicideWeapon = CommonObjectFind.GetCommonObjectFind()
                .mstData.mstWeaponSuicideAttack.Where(x => x.weaponId == value.weaponId).ToList();

            //スペシャルキャラを順序立てる
            List<MstWeaponSuicideAttack> suicideWeaponOrdered = suicideWeapon.OrderBy(x => x.scenarioId).ThenBy(x => x.chapterId).ToList();

            //出現チャプターが0以上のときチャプター画像を設定
            if (0 < suicideWeaponOrdered.Count && suicideWeaponOrdered[0].chapterId != 0)
            {
                weaponImage.transform.Find("DetailFrame/ChapterImage").
                   GetComponent<Image>().sprite = Resources.Load<Sprite>(weaponImageSPAddr + suicideWeaponOrdered[0].chapterId + "SP");
                weaponImage.transform.Find("DetailFrame/ChapterImage").GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            //出現チャプターが０のとき画像を非表示にする
            else
            {
                weaponImage.transform.Find("DetailFrame/ChapterImage").
                    GetComponent<Image>().sprite = null;
                weaponImage.transform.Find("DetailFrame/ChapterImage").GetComponent<Image>().color = new Color(0, 0, 0, 0);

            }

            //demo6 武器の画像を切り替え
            weaponImage.transform.Find("GunImage").GetComponent<Image>().sprite =
                Resources.Load<Sprite>(weaponImageAddr + value.weaponId);

            //demo6 武器種別に応じた画像の大きさ
            if (buttonIndex == 1)
            {
                // Scales multiply the prefab's own scale: tab 1 gives 0.45, tab 2 gives 0.5, and
                // other tabs keep the prefab size.
                weaponImage.transform.Find("GunImage").localScale *= 0.45f;
            }
            else if (buttonIndex == 2)
            {
                weaponImage.transform.Find("GunImage").localScale *= 0.5f;
            }

            //マスタから対象武器情報を取ってくる
            var susMstWeapon = commonObjectFind.mstData.mstWeapon.Find(data => data.weaponId == value.weaponId);

            var susTblUserWeapon = commonObjectFind.GetComponent<CommonParameters>()
                .userWeapon.Find(data => (data.weaponId == value.weaponId));


            // 武器レベルが最大に達していれば非表示にする
            if (susMstWeapon.maxLevel == susTblUserWeapon.level)
            {
                weaponImage.transform.Find("DetailFrame/PriceArea").gameObject.SetActive(false);
            }
            else
            {
                var mstLevelUp = commonObjectFind.mstData.mstLevelUp.Find(data =>
                                       data.levelUpTblId == susMstWeapon.levelUpTblId && data.nowLevel == susTblUserWeapon.level);

                // "#,0" adds thousands separators, e.g. 12345 becomes "12,345".
                weaponImage.transform.Find("DetailFrame/PriceArea/CoinIcon/PriceText").
                    GetComponent<Text>().text = mstLevelUp.needCoin.ToString("#,0");
            }

            //最初の情報の選択状態にする
            if (activeFirst)
            {
                // SetActiveSprite does not reset the siblings, which is fine here because every
                // row is newly created.
                weaponImage.GetComponent<WeaponTrainingItem>().SetActiveSprite();
                activeFirst = false;
            }

        }
        Debug.Log("####################");
    }

    /// <summary>
    /// ボタンの値に適した武器の一覧を取得
    /// </summary>
    /// <param name="typeIndex">ボタンインデックス</param>
    /// <returns>武器のリスト</returns>
    private List<TblWeaponPossession> WeaponListTypeChange(byte typeIndex)
    {
        List<TblWeaponPossession> weapons = new List<TblWeaponPossession>();
        // Enum.ToObject accepts any byte; values outside 1 to 6 reach default and return an empty
        // list.
        switch ((WeaponType)Enum.ToObject(typeof(WeaponType), typeIndex))
        {
            case WeaponType.HANDGUN:
                weapons = tblWeaponPossession.Where(x => x.weaponId.StartsWith("01")).ToList();
                break;
            case WeaponType.MAGNUM:
                weapons = tblWeaponPossession.Where(x => x.weaponId.StartsWith("02")).ToList();
                break;
            case WeaponType.SUBMACHINEGUN:
                weapons = tblWeaponPossession.Where(x => x.weaponId.StartsWith("03")).ToList();
                break;
            case WeaponType.ASSAULTRIFLE:
                weapons = tblWeaponPossession.Where(x => x.weaponId.StartsWith("04")).ToList();
                break;
            case WeaponType.SNIPERRIFLE:
                weapons = tblWeaponPossession.Where(x => x.weaponId.StartsWith("05")).ToList();
                break;
            case WeaponType.SHOTGUN:
                weapons = tblWeaponPossession.Where(x => x.weaponId.StartsWith("06")).ToList();
                break;
            default:
                break;
        }


        var weaponMst = CommonObjectFind.GetCommonObjectFind().mstData.mstWeapon;

        List<MstWeapon> charaWeapon = new List<MstWeapon>();
        // weaponMstのcharaWeaponFlgをとってきて、自キャラの武器は出さない
        for (int i = (weapons.Count - 1); 0 <= i; i--)
        {
            var weapon = weapons[i];

            List<string> weaponEditList = CommonFunction.GetWeaponEdit().ToList();

            //WeaponIDが一致しているMST情報を仕込む
            charaWeapon = weaponMst.Where(x => x.weaponId == weapon.weaponId).ToList();

            //0の場合、エラー回避のため処理しない
            if (charaWeapon.Count == 0)
            {
                // Weapons with no master row are dropped, so later lookups in WeaponListCreate
                // find master data.
                weapons.Remove(weapon);
            }
            //自キャラフラグが１の時は、処理しない
            else if (charaWeapon[0].charaWeaponFlg == 1)
            {
                // Weapons flagged 1 in charaWeaponFlg belong to the player character and are not
                // listed.
                weapons.Remove(weapon);

            }
        }

        return weapons;
    }
}


/// <summary>
/// Component on each list row: it holds one possession record and forwards taps to the
/// WeaponTrainingContent that created it.
/// </summary>
public class WeaponTrainingItem : MonoBehaviour
{
    /// <summary>武器データ
    /// 
    /// </summary>
    public TblWeaponPossession weaponData;

    /// <summary>
    /// Set in SetParameter; TapButton depends on it being set first.
    /// </summary>
    private CommonObjectFind commonObjectFind;

    /// <summary>選択している時の武器アイコンの背景
    /// 
    /// </summary>
    [SerializeField]
    private Sprite activeButton;
    /// <summary>選択していない時の武器アイコンの背景
    /// 
    /// </summary>
    [SerializeField]
    private Sprite notActiveButton;

    /// <summary>武器情報をセットする
    /// 
    /// </summary>
    /// <param name="userWeapon">セットするデータ</param>
    public void SetParameter(TblWeaponPossession userWeapon)
    {
        weaponData = userWeapon;

        commonObjectFind = CommonObjectFind.GetCommonObjectFind();
    }

    /// <summary>武器アイコンタップ時の処理
    /// 
    /// </summary>
    public void TapButton()
    {
        // Taps are ignored while touch is blocked, while any popup is open (count above 0), or
        // while a connection is in progress.
        if (commonObjectFind.commonParameters.cantTouch ||
             0 < commonObjectFind.commonParameters.isDispPopup || commonObjectFind.commonParameters.isConnecting)
        {
            Debug.Log("操作制限中");
            return;
        }

        //タップ音
        commonObjectFind.seManager.GetComponent<SeManager>().PlaySe(SoundDefine.SE_KIND.Button);

        //選択している武器のオブジェクトのみ背景を黄色にし残りは黒色に
        foreach (Transform child in transform.parent)
        {
            // Every sibling, this row included, is reset to the inactive sprite, so each child of
            // the parent needs an Image; the parent also needs WeaponTrainingContent for the
            // forward that follows.
            child.GetComponent<Image>().sprite = notActiveButton;
        }

        //押されたボタンを黄色にする
        transform.GetComponent<Image>().sprite = activeButton;

        //離れたところのボタンに反映する処理
        transform.parent.GetComponent<WeaponTrainingContent>().WeaponDetailButton(weaponData.weaponId);
    }

    /// <summary>
    /// 選択時の背景色に変更するためのメソッド
    /// </summary>
    public void SetActiveSprite()
    {
        // Used by WeaponListCreate to highlight the first new row without touching its siblings.
        transform.GetComponent<Image>().sprite = activeButton;
    }
}

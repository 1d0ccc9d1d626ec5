/*
 * Lets the player pick the weapon for one slot of a saved weapon loadout. Start builds an
 * id-to-name lookup from the picture-book master data and reads the current loadout. It then opens
 * the tab of the slot's weapon, or tab 1 if the slot is empty, and GetShopWeaponList fills it.
 * WeaponListTypeChange filters owned weapons by id prefix, WeaponListCreate builds one row per
 * weapon, and WeaponDetailButton fills the detail panel. selectedWeaponId holds the weapon shown
 * in that panel, and tapping it again goes through TapBuyButton, which changes the slot and has
 * WeaponSet save the loadout and reload the edit menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

public class WeaponEditSelectContent : SceneBase
{

    /// <summary>
    /// Prefab instantiated once per listed weapon in WeaponListCreate.
    /// </summary>
    [SerializeField]
    private GameObject WeaponItemPrefabs;

    /// <summary>
    /// Copy of every owned weapon, refilled by GetShopWeaponList; WeaponListTypeChange filters this
    /// list, so tab switching depends on it being filled first.
    /// </summary>
    List<TblWeaponPossession> tblWeaponPossession = new List<TblWeaponPossession>();
    /// <summary>
    /// Weapon id to display name; WeaponListCreate indexes it without a check, so each listed
    /// weapon id needs an entry here.
    /// </summary>
    Dictionary<string,string> weaponName = new Dictionary<string, string>();
    List<TblStage> tblStage = new List<TblStage>();
    GameObject Content;

    /// <summary>
    /// Tab numbers match id prefixes: value n selects ids that start with "0n", e.g. SNIPERRIFLE =
    /// 5 selects ids starting with "05".
    /// </summary>
    enum WeaponType : byte
    {
        HANDGUN = 1,
        MAGNUM = 2,
        SUBMACHINEGUN = 3,
        ASSAULTRIFLE = 4,
        SNIPERRIFLE = 5,
        SHOTGUN = 6
    }

    string weaponId;
    /// <summary>
    /// Tab currently shown, 1 to 6 as in WeaponType.
    /// </summary>
    byte buttonIndex;
    const string weaponImageAddr = "Weapon/";
    const string weaponImageSPAddr = "Weapon/CHAPTER";
    int scenarioId;
    int chapterId;
    int stageId;

    /// <summary>
    /// Loadout snapshot and slot index taken in TapBuyButton; WeaponEditResult writes into them, so
    /// it needs TapBuyButton to have run first.
    /// </summary>
    string[] weaponIdAry;
    int weaponEditIndex;

    /// <summary>
    /// Weapon shown in the detail panel; a second tap on the same weapon commits it.
    /// </summary>
    string selectedWeaponId;

    public override void StartScene()
    {

    }

    // Use this for initialization
    void Start ()
    {
        base.Start();
        foreach(MstWeaponPictureBook mstWeaponPictureBook_WORK in commonObjectFind.mstData.mstWeaponPictureBook)
        {
            // Dictionary.Add throws if the master data holds the same weapon id twice.
            weaponName.Add(mstWeaponPictureBook_WORK.weaponId,mstWeaponPictureBook_WORK.weaponName);
        }
        foreach (TblStage tblStage_WORK in commonObjectFind.commonParameters.userStage)
        {
            tblStage.Add(tblStage_WORK);
        }

        List<string> weaponEdit = CommonFunction.GetWeaponEdit().ToList();

        // "-1" marks an empty slot.
        if (weaponEdit[MenuParameters.editDetailIndex] != "-1")
        {
            // The second character of the id is the type digit, e.g. "0312" gives '3', which opens
            // tab 3.
            buttonIndex = Convert.ToByte((weaponEdit[MenuParameters.editDetailIndex][1]).ToString());
            ChangeTabInitState(buttonIndex);
        }
        else
        {
            buttonIndex = 1;
        }
        Content = GameObject.Find("Content");
        // Passing the slot's weapon (or "-1") makes that row highlighted and shown in the detail
        // panel.
        GetShopWeaponList( weaponEdit[MenuParameters.editDetailIndex]);
    }

    public void TapBuyButton(string weaponId)
    {
        Debug.Log("weaponId : " + weaponId);
        weaponIdAry = CommonFunction.GetWeaponEdit();
        weaponEditIndex = MenuParameters.editDetailIndex;

        selectedWeaponId = weaponId;

        // Choosing the weapon already in the slot empties the slot; any other weapon replaces it.
        // Both paths save and leave the screen.
        if (weaponId == weaponIdAry[weaponEditIndex])
        {
            weaponIdAry[weaponEditIndex] = "-1";
            WeaponSet();
        }
        else
        {
            weaponIdAry[weaponEditIndex] = selectedWeaponId;
            WeaponSet();
        }
    }

    public void WeaponEditResult(string result)
    {
        // Any result other than "OK" leaves the loadout unchanged.
        if(result == "OK")
        {
            weaponIdAry[weaponEditIndex] = selectedWeaponId;
            WeaponSet();
        }
    }

    public void WeaponSet()
    {
        string savedWeaponEditKey = null;
        // The saved int picks which of the five loadouts is edited, stored under keys WeaponEdit1
        // to WeaponEdit5.
        switch (PlayerPrefs.GetInt("WeaponEditIndex"))
        {
            case 1:
                savedWeaponEditKey = "WeaponEdit1";
                break;
            case 2:
                savedWeaponEditKey = "WeaponEdit2";
                break;
            case 3:
                savedWeaponEditKey = "WeaponEdit3";
                break;
            case 4:
                savedWeaponEditKey = "WeaponEdit4";
                break;
            case 5:
                savedWeaponEditKey = "WeaponEdit5";
                break;
            default:
                Debug.LogError("エラー：存在しない編成番号が選択されています");
                break;
        }
        // Ids are stored comma-joined, e.g. {"0101","-1","0502"} becomes "0101,-1,0502".
        PlayerPrefs.SetString(savedWeaponEditKey, string.Join(",", weaponIdAry));

        MenuObjectFind.GetMenuObjectFind().menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuWeaponEdit);
    }

    public void TapTabButton(byte buttonIndex)
    {
        // Tapping the tab already shown does nothing.
        if (this.buttonIndex != buttonIndex)
        {
            this.buttonIndex = buttonIndex;
            foreach (Transform child in Content.transform)
            {
                GameObject.Destroy(child.gameObject);
            }

            List<TblWeaponPossession> tblWeaponPossession = WeaponListTypeChange(buttonIndex);

            // Passing selectedWeaponId keeps that row highlighted if it belongs to the new tab.
            WeaponListCreate(tblWeaponPossession, selectedWeaponId);
            // A vertical normalized position of 1 scrolls the list back to the top.
            GameObject.Find("ScrollView").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
        }
    }

	public void WeaponDetailButton(string weaponId)
	{
        // A second tap on the weapon already in the panel acts as the equip or remove action.
        if(weaponId == selectedWeaponId)
        {
            TapBuyButton(weaponId);
            return;
        }
        List<TblWeaponPossession> tblWeaponPossession = commonObjectFind.commonParameters.userWeapon.Where(x=>x.weaponId == weaponId).ToList();
        // A weapon the player does not own leaves the panel unchanged.
        if(tblWeaponPossession.Count == 0)
        {
            Debug.LogWarning("選択した武器は所持していません");
            return;
        }
        TblWeaponPossession weapon = tblWeaponPossession[0];
        MstWeapon mstWeapon = commonObjectFind.mstData.mstWeapon.Find(x=>x.weaponId == weaponId);

        // The detail panel is looked up by name three levels above this object.
        GameObject DetailParameter = transform.parent.parent.parent.Find("DetailParameter").gameObject;

        DetailParameter.transform.Find("GunImage").GetComponent<Image>().sprite = Resources.Load<Sprite>(weaponImageAddr + weaponId);
        // Image size follows the id prefix: assault rifles, sniper rifles and shotguns at full
        // size, submachine guns at 0.8, all others at 0.5.
        if (weaponId.StartsWith("04") || weaponId.StartsWith("05") || weaponId.StartsWith("06"))
        {
            DetailParameter.transform.Find("GunImage").transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        else if (weaponId.StartsWith("03"))
        {
            DetailParameter.transform.Find("GunImage").transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);

        }
        else
        {
            DetailParameter.transform.Find("GunImage").transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
        }


        int cost;
        float cooltime;
        CommonFunction.GetWeaponCostAndCoolTime_ByWeaponExLevel(mstWeapon, weapon, out cost, out cooltime);

        float hitpoint;
        float attack;
        float reloadTime;
        CommonFunction.GetSoldierParameter_ByWeaponLevel(mstWeapon, weapon, out hitpoint, out attack, out reloadTime);

        string exlevel = string.Empty;
        if (weapon.exLevel > 0)
        {
            exlevel = "+" + weapon.exLevel.ToString();
        }

        int level = weapon.level;

        int HitPointIntStr = Mathf.CeilToInt(hitpoint);
        int AttackIntStr = Mathf.CeilToInt(attack);
        // Rounds up to one decimal: 1.23 gives CeilToInt(12.3) = 13, then 1.3, shown as "1.3".
        string CoolTimeStr = ((Mathf.CeilToInt(cooltime * 10) * 1.0f) / 10).ToString("F1");
        string LoadingSpeedStr = ((Mathf.CeilToInt(reloadTime * 10) * 1.0f) / 10).ToString("F1");
        string RangeStr = ((Mathf.CeilToInt(mstWeapon.range * 10) * 1.0f) / 10).ToString("F1");

        SetParameterText(ref DetailParameter, "nameText", ref mstWeapon.weaponName);
        SetParameterText(ref DetailParameter, "levelText", ref level);
        SetParameterText(ref DetailParameter, "exLevelText", ref exlevel);
        SetParameterText(ref DetailParameter, "ParameterLeft/HitPoint/HitPointLabelText", ref HitPointIntStr);
        SetParameterText(ref DetailParameter, "ParameterLeft/Cost/CostLabelText", ref cost);
        SetParameterText(ref DetailParameter, "ParameterLeft/CoolTime/CooltimeLabelText", ref CoolTimeStr);
        SetParameterText(ref DetailParameter, "ParameterMiddle/Attack/AttackLabelText", ref AttackIntStr);
        SetParameterText(ref DetailParameter, "ParameterMiddle/Throuugh/ThrouughLabelText", ref mstWeapon.throughCount);
        SetParameterText(ref DetailParameter, "ParameterMiddle/LoadingSpeed/LoadingSpeedLabelText", ref LoadingSpeedStr);
        SetParameterText(ref DetailParameter, "ParameterRight/RangeDistance/RangeDistanceLabelText", ref RangeStr);


        // The entry with the lowest scenario, then lowest chapter, picks the chapter badge; no
        // entry or chapterId 0 clears the sprite and makes the image fully transparent.
        List<MstWeaponSuicideAttack> mstWeaponSuicideAttacks = CommonObjectFind.GetCommonObjectFind().mstData.mstWeaponSuicideAttack
                                                                .Where(x => x.weaponId == weaponId).ToList();
        Debug.Log("該当するチャプターの数:" + mstWeaponSuicideAttacks.Count);
        List<MstWeaponSuicideAttack> mstWeaponSuicideAttacksSorted = mstWeaponSuicideAttacks.
                                                                        OrderBy(x => x.scenarioId).
                                                                        ThenBy(x => x.chapterId).ToList();
        if (mstWeaponSuicideAttacksSorted.Count > 0 && mstWeaponSuicideAttacksSorted[0].chapterId != 0)
        {
            GameObject.Find("SpeciaEffectsImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Weapon/CHAPTER" + mstWeaponSuicideAttacksSorted[0].chapterId + "SP");
            GameObject.Find("SpeciaEffectsImage").GetComponent<Image>().color = new Color(1f,1f,1f,1f);
        }
        else
        {
            GameObject.Find("SpeciaEffectsImage").GetComponent<Image>().sprite = null;
            GameObject.Find("SpeciaEffectsImage").GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
        }



        // Set last, so only the next tap on this same weapon commits it.
        selectedWeaponId = weaponId;
	}


    /// <summary>
    /// 初期状態の武器のボタンの色を変化する処理
    /// </summary>
    /// <param name="defaultWeaponId">Default weapon identifier.</param>
    void GetShopWeaponList(string defaultWeaponId)
    {
        List<TblWeaponPossession> tblWeapon = commonObjectFind.commonParameters.userWeapon;
        // Refreshes the owned-weapon copy that WeaponListTypeChange filters.
        this.tblWeaponPossession.Clear();
        this.tblWeaponPossession.AddRange(tblWeapon);

        List<TblWeaponPossession> tblWeaponPossession = WeaponListTypeChange(buttonIndex);

        // An empty tab moves on in the order 1, 3, 4, 5, 6, 2, calling this method again with
        // "-1". If tab 2 is also empty, SetNextWeaponKind returns 0 and tab 1 is marked with no
        // rows built.
        if (tblWeaponPossession.Count == 0)
        {
            Debug.Log("buttonIndex" + buttonIndex + "に武器がありませんでした");
            buttonIndex = SetNextWeaponKind(buttonIndex);
            if (buttonIndex > 0)
            {
                GetShopWeaponList("-1");
                ChangeTabInitState(buttonIndex);
            }
            else
            {
                buttonIndex = 1;
                ChangeTabInitState(buttonIndex);
            }
            return;
        }

        WeaponListCreate(tblWeaponPossession,defaultWeaponId);
        // With an empty slot, the first listed weapon is shown in the detail panel.
        if (defaultWeaponId == "-1")
            WeaponDetailButton(tblWeaponPossession.First().weaponId);
        else
            WeaponDetailButton(defaultWeaponId);
        
    }

    /// <summary>
    /// Returns the tab after nowButtonIndex in the order 1, 3, 4, 5, 6, 2, or 0 once tab 2 has been
    /// passed or the index is unknown.
    /// </summary>
    byte SetNextWeaponKind(byte nowButtonIndex)
    {
        byte nextButtonIndex = 1;
        switch (nowButtonIndex)
        {
            case 1:
                nextButtonIndex = 3;
                break;
            case 3:
            case 4:
            case 5:
                nextButtonIndex = Convert.ToByte(nowButtonIndex + 1);
                break;
            case 6:
                nextButtonIndex = 2;
                break;
            case 2:
                nextButtonIndex = 0;
                break;
            default:
                nextButtonIndex = 0;
                break;
        }
        return nextButtonIndex;
    }

    public Transform tabParent;

    /// <summary>
    /// Gives the active sprite to the tab whose index matches and the inactive sprite to all
    /// others; children without WeaponEditSelectTabButton are skipped.
    /// </summary>
    void ChangeTabInitState (byte initButtonIndex)
    {
        foreach (Transform tab in tabParent)
        {
            WeaponEditSelectTabButton tabbutton = tab.GetComponent<WeaponEditSelectTabButton>();
            if (tabbutton == null)
            {
                continue;
            }
            if (tabbutton.buttonIndex == initButtonIndex)
            {
                tab.GetComponent<Image>().sprite = tabbutton.activeButton;
            }
            else
            {
                tab.GetComponent<Image>().sprite = tabbutton.notActiveButton;
            }
        }
    }

    /// <summary>
    /// targettext is a path relative to detailObj; the value is shown through ToString, e.g. level
    /// 12 becomes "12".
    /// </summary>
    void SetParameterText<T>(ref GameObject detailObj,string targettext,ref T value)
    {
        detailObj.transform.Find(targettext).GetComponent<UnityEngine.UI.Text>().text = value.ToString();
    }

	void WeaponListCreate(List<TblWeaponPossession> weapons, string initWeaponId)
	{
        bool isFirstLoop = true;
        Debug.Log("武器リスト取得成功!");
        Debug.Log("####################");
        foreach (TblWeaponPossession weapon in weapons)
        {
            GameObject WeaponItemInstance = Instantiate(WeaponItemPrefabs);
            // Rows are parented to this object with worldPositionStays false, so the prefab's
            // local layout is kept.
            WeaponItemInstance.transform.SetParent(transform, false);

            WeaponItemInstance.transform.Find("DetailFrame/LevelArea/LevelValue").GetComponent<UnityEngine.UI.Text>().text = weapon.level.ToString();
            if (weapon.exLevel > 0)
            {
                WeaponItemInstance.transform.Find("DetailFrame/LevelArea/ExLevelValue").GetComponent<UnityEngine.UI.Text>().text = "+" + weapon.exLevel.ToString();
            }
            else
            {
                WeaponItemInstance.transform.Find("DetailFrame/LevelArea/ExLevelValue").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
            }

            List<MstWeaponSuicideAttack> mstWeaponSuicideAttacks = CommonObjectFind.GetCommonObjectFind().mstData.mstWeaponSuicideAttack
                                                                    .Where(x => x.weaponId == weapon.weaponId).ToList();
            List<MstWeaponSuicideAttack> mstWeaponSuicideAttacksSorted = mstWeaponSuicideAttacks.
                                                                            OrderBy(x => x.scenarioId).
                                                                            ThenBy(x => x.chapterId).ToList();
            // Same chapter badge rule as the detail panel: the earliest scenario and chapter entry
            // decides, and no entry or chapter 0 hides the badge.
            if(mstWeaponSuicideAttacksSorted.Count > 0 && mstWeaponSuicideAttacksSorted[0].chapterId != 0)
            {
                WeaponItemInstance.transform.Find("DetailFrame/ChapterImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Weapon/CHAPTER" + mstWeaponSuicideAttacksSorted[0].chapterId + "SP");
                WeaponItemInstance.transform.Find("DetailFrame/ChapterImage").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                WeaponItemInstance.transform.Find("DetailFrame/ChapterImage").GetComponent<Image>().sprite = null;
                WeaponItemInstance.transform.Find("DetailFrame/ChapterImage").GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            }

            WeaponItemInstance.transform.Find("DetailFrame/NameArea/Name").GetComponent<UnityEngine.UI.Text>().text = weaponName[weapon.weaponId];

            WeaponItemInstance.transform.Find("GunImage").GetComponent<Image>().sprite = Resources.Load<Sprite>(weaponImageAddr + weapon.weaponId);

            //武器画像のスケール調整
            if (buttonIndex == 1)
            {
                // Scaling follows the current tab, not the weapon id, and multiplies the prefab's
                // own scale.
                WeaponItemInstance.transform.Find("GunImage").localScale = WeaponItemInstance.transform.Find("GunImage").localScale * 0.45f;
            }
            //武器画像のスケール調整
            else if (buttonIndex == 2)
            {
                WeaponItemInstance.transform.Find("GunImage").localScale = WeaponItemInstance.transform.Find("GunImage").localScale * 0.50f;
            }

            WeaponItemInstance.GetComponent<WeaponEditSelectDetailButton>().weaponId = weapon.weaponId;
            Debug.Log(weapon.weaponId + "をセット!");

            WeaponItemInstance.transform.Find("DetailFrame/Button").GetComponent<WeaponEditSelectButton>().weaponId = weapon.weaponId;
            List<string> weaponEdit = CommonFunction.GetWeaponEdit().ToList();
            // If the weapon is in this slot, the button shows the remove label; if it is in
            // another slot, the button shows the equipped label and is disabled.
            if (weaponEdit.Contains(weapon.weaponId))
            {
                if (weaponEdit[MenuParameters.editDetailIndex] == weapon.weaponId)
                {
                    WeaponItemInstance.transform.Find("DetailFrame/Button/Text").GetComponent<UnityEngine.UI.Text>().text = "外す";
                }
                else
                {
                    WeaponItemInstance.transform.Find("DetailFrame/Button/Text").GetComponent<UnityEngine.UI.Text>().text = "装備中";
                    WeaponItemInstance.transform.Find("DetailFrame/Button").GetComponent<Button>().interactable = false;
                }
            }

            // With a given id, only the matching row is highlighted; with "-1", only the first row
            // is.
            if(initWeaponId != "-1"){
                if (weapon.weaponId == initWeaponId)
                {
                    WeaponItemInstance.GetComponent<WeaponEditSelectDetailButton>().SetActiveSprite();
                }
            }
            else if (isFirstLoop)
            {
                WeaponItemInstance.GetComponent<WeaponEditSelectDetailButton>().SetActiveSprite();
                isFirstLoop = false;
            }

        }
        Debug.Log("####################");
	}


    List<TblWeaponPossession> WeaponListTypeChange (byte typeIndex)
    {
        List<TblWeaponPossession> weapon = new List<TblWeaponPossession>();

        // An index outside 1 to 6 matches no case and leaves the list empty.
        switch ((WeaponType)Enum.ToObject(typeof(WeaponType), typeIndex))
        {
            case WeaponType.HANDGUN:
                weapon = tblWeaponPossession.Where(x=>x.weaponId.StartsWith("01")).ToList();
                break;
            case WeaponType.MAGNUM:
                weapon = tblWeaponPossession.Where(x=>x.weaponId.StartsWith("02")).ToList();
                break;
            case WeaponType.SUBMACHINEGUN:
                weapon = tblWeaponPossession.Where(x=>x.weaponId.StartsWith("03")).ToList();
                break;
            case WeaponType.ASSAULTRIFLE:
                weapon = tblWeaponPossession.Where(x=>x.weaponId.StartsWith("04")).ToList();
                break;
            case WeaponType.SNIPERRIFLE:
                weapon = tblWeaponPossession.Where(x=>x.weaponId.StartsWith("05")).ToList();
                break;
            case WeaponType.SHOTGUN:
                weapon = tblWeaponPossession.Where(x=>x.weaponId.StartsWith("06")).ToList();
                break;
        }

        List<MstWeapon> mstWeapons = CommonObjectFind.GetCommonObjectFind().mstData.mstWeapon;

        List<MstWeapon> mstCharaWeaponFlag = new List<MstWeapon>();

        // Walking backward means removing an item never skips the items not yet visited.
        for (int i = weapon.Count - 1; 0 <= i; i--)
        {
            TblWeaponPossession weaponPossession = weapon[i];
            List<string> weaponEdit = CommonFunction.GetWeaponEdit().ToList();

            mstCharaWeaponFlag = mstWeapons.Where(x => x.weaponId == weaponPossession.weaponId).ToList();

            // Weapons with no master entry are dropped.
            if(mstCharaWeaponFlag.Count == 0)
            {
                weapon.Remove(weaponPossession);
                continue;
            }

            //キャラ武器
            if (mstCharaWeaponFlag[0].charaWeaponFlg == 1)
            {
                weapon.Remove(weaponPossession);
            }
            //装備中の武器
            else if (weaponEdit.Contains(weaponPossession.weaponId))
            {
                //選択中の武器は外さない
                if (weaponEdit[MenuParameters.editDetailIndex] == weaponPossession.weaponId)
                {
                    continue;
                }
                weapon.Remove(weaponPossession);
            }
        }

        return weapon;
    }

}

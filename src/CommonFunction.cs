/*
 * Static helpers shared across scenes. They read the active weapon loadout from PlayerPrefs, turn
 * a server error code into a popup message, and scale master weapon stats by the level of a weapon
 * the player owns. ErrorCheck reaches the PopupManager through
 * CommonObjectFind.GetCommonObjectFind, so a GameObject named CommonObject must exist when it
 * runs. The two stat methods read base values from MstWeapon and levels from TblWeaponPossession,
 * and return their results through out parameters.
 */
using UnityEngine;
using UnityEngine.Events;

public class CommonFunction
{
    /// <summary>
    /// Always returns exactly MAX_WEAPON_POSSESSION entries. If nothing is saved, GetString returns
    /// "", Split gives [""], and the resize makes it ["", null, null], so all three slots become
    /// "-1".
    /// </summary>
    public static string[] GetWeaponEdit()
    {
        string[] weaponEdit;      // 編成済みの武器

        // 編成番号取得
        switch (PlayerPrefs.GetInt(CommonDefine.PREFS_WEAPON_EDIT_INDEX))
        {
            case 2:
                weaponEdit = PlayerPrefs.GetString(CommonDefine.PREFS_WEAPON_EDIT_2).Split(',');
                break;
            case 3:
                weaponEdit = PlayerPrefs.GetString(CommonDefine.PREFS_WEAPON_EDIT_3).Split(',');
                break;
            case 4:
                weaponEdit = PlayerPrefs.GetString(CommonDefine.PREFS_WEAPON_EDIT_4).Split(',');
                break;
            case 5:
                weaponEdit = PlayerPrefs.GetString(CommonDefine.PREFS_WEAPON_EDIT_5).Split(',');
                break;
            default:
                weaponEdit = PlayerPrefs.GetString(CommonDefine.PREFS_WEAPON_EDIT_1).Split(',');
                break;
        }

        if (weaponEdit.Length != CommonDefine.MAX_WEAPON_POSSESSION)
        {
            // Resize cuts off entries past the third or pads the array with nulls, and the loop
            // below then replaces those nulls.
            System.Array.Resize( ref weaponEdit, CommonDefine.MAX_WEAPON_POSSESSION);
        }

        for (int index = 0; index < CommonDefine.MAX_WEAPON_POSSESSION; ++index)
        {
            // This also catches empty entries from a saved value such as "a,,b".
            if (string.IsNullOrEmpty(weaponEdit[index]))
            {
                Debug.LogError("武器が編成されていません");
                weaponEdit[index] = CommonDefine.WEAPON_EMPTY_EDIT;
            }
        }
        return weaponEdit;
    }

    /// <summary>
    /// 発生しているエラーチェック
    /// </summary>
    public static void ErrorCheck(string errCode, UnityAction<string> callback = null)
    {
        // デフォルトのエラー内容
        string msg = "通信エラーが発生しました。";

        // Codes with no matching case, and a null code, keep the default communication-error
        // message.
        switch (errCode)
        {
            case "EC0001":  // ダイヤが足りずガチャが引けなかった場合
                msg = "ダイヤが足りません。";
                break;
            case "EC0002":  // 強化でコインが足りなかった場合
                msg = "強化に必要なコインが足りません。";
                break;
            case "EC0003":  // スタミナが足りず、ゲームに進めなかった場合
                msg = "スタミナが不足しています。";
                break;
            case "EC0004":  // スタミナが満タンの時にスタミナ回復した場合
                msg = "スタミナが最大のため、回復することが出来ません。";
                break;
            case "EC0005":  // 武器がレベルマックス時にさらに強化した場合
                msg = "レベルが最大のため、これ以上強化出来ません。";
                break;
            case "EC0006":  // ガチャで全て引いた後、10連などを行った場合
                msg = "ガチャの景品がないため、これ以上引くことが出来ません。";
                break;
            case "EC0007":  // 武器強化で必要な経験値が足りない場合
                msg = "強化に必要な経験値が足りません。";
                break;
            case "EC0008":  // スタミナ回復でコインが足りなかった場合
                msg = "コインが足りません。";
                break;
        }

        PopupArgs popupArgs = new PopupArgs();

        popupArgs.resourcePath = PopupDefine.POPUP_PATH_NORMAL_SMALL;
        popupArgs.dicText.Add("Text", msg);

        // The callback is passed on to the popup manager unchanged, and it may be null.
        CommonObjectFind.GetCommonObjectFind().popupManager.DisplayPopup(popupArgs, callback);

    }

    /// <summary>
    /// With level 5, offset 0 and exLevel 3: rateLevel = 1 + 0.03*4 = 1.12, rateExLevel = 1 +
    /// 0.08*2 = 1.16, hp = base*1.12*1.16. reloadInterval is divided by rateLevel, so it gets
    /// shorter as the level rises.
    /// </summary>
    public static void GetSoldierParameter_ByWeaponLevel(MstWeapon mstWeapon, TblWeaponPossession target, out float hp, out float attack, out float reloadInterval, int levelOffset = 0)
    {
        //武器レベルを3%補正する（1レベル=100%, 10レベル以上=130%）
        float rateLevel = 1 + 0.03f * ((float)(target.level - 1 + levelOffset));

        // The formula would give 1.27 at level 10, so the cap raises it to a flat 1.3 from level
        // 10 upward.
        if (target.level + levelOffset >= 10)
        {
            rateLevel = 1.3f;
        }

        //武器エクストラレベルを8％補正する（1レベル=100%,6レベル=140%）
        float rateExLevel = 1 + 0.08f * (((float)target.exLevel) - 1);

        hp = mstWeapon.hp * rateLevel * rateExLevel;
        attack = mstWeapon.attack * rateLevel * rateExLevel;
        reloadInterval = mstWeapon.reloadInterval / rateLevel;
    }

    /// <summary>
    /// This method has no level cap, unlike the parameter method above. With base cost 10 at level
    /// 5: 10/1.12 = 8.93, floored to 8. An exLevel is never read here.
    /// </summary>
    public static void GetWeaponCostAndCoolTime_ByWeaponExLevel(MstWeapon mstWeapon,TblWeaponPossession target, out int cost, out float coolTime, int levelOffset = 0)
    {
        //武器レベルを3%補正する（1レベル=100%、30レベル=187%）
        float rateLevel = 1 + 0.03f * (target.level - 1 + levelOffset);

        cost = Mathf.FloorToInt((float)mstWeapon.cost / rateLevel);
        coolTime = mstWeapon.coolTime / rateLevel;
    }


}

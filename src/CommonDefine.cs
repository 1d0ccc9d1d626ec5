/*
 * Holds the game's shared constants: scene names, timing values, PlayerPrefs key names, ID
 * strings, resource paths and numeric caps, plus one static field that can change at runtime.
 * Other classes read these by name. CommonFunction.GetWeaponEdit reads the edit index key, picks
 * one of the five edit keys, and sizes its result with MAX_WEAPON_POSSESSION.
 * CommonObjectFind.LoadInitScene compares loaded scene names with SCENE_NAME.Common.ToString() and
 * loads SCENE_NAME.Logo by name, so the enum member names must match the scene names exactly.
 */
using UnityEngine;

public class CommonDefine : MonoBehaviour
{
    /**
     * アプリバージョン
     */
    public const string APP_VERSION = "0.0.1";

    /// <summary>
    /// These two positions are static but not readonly, so any code can reassign them at runtime;
    /// the hidden position moves the blackout 1000 units down instead of disabling it.
    /// </summary>
    public static Vector3 SCENE_CHANGE_BLACKOUT_DISP_POS = new Vector3(0.0f, 0.0f, 0.0f);
    public static Vector3 SCENE_CHANGE_BLACKOUT_NOT_DISP_POS = new Vector3(0.0f, -1000.0f, 0.0f);
    /// <summary>
    /// Members are turned into scene names with ToString(), so renaming a member also changes which
    /// scene loads or which scene is kept when scenes are unloaded.
    /// </summary>
    public enum SCENE_NAME
    {
        Common,
        Logo,
        Title,
        MenuCommon,
        Game,
        Scenario,
        TermsOfService
    }

    /**
     * ポップアップの表示に掛かる時間
     */
    public const float POPUP_DISP_TIME = 0.5f - 0f;

    /**
     * シーン遷移に掛かる時間
     */
    public const float SCENE_CHANGE_TIME = 1f;

    /**
     * 通信中ポップアップ表示遅延に掛かる時間
     */
    public const float CONNECTING_DISP_TIME = 0.2f;

    /// <summary>
    /// Lists the popup kinds the shared popup code can tell apart.
    /// </summary>
    public enum POPUP_KIND
    {
        CONNECTION_ERROR,
        MAINTENANCE
    }


    /**
     * 強化ID
     */
    public const string REINFORCE_ID_HP             = "001";
    /// <summary>
    /// The IDs are zero-padded three-digit strings compared as text, so "1" would not match "001".
    /// </summary>
    public const string REINFORCE_ID_COST_RECOVERY  = "002";
    public const string REINFORCE_ID_MAX_COST       = "003";
    public const string REINFORCE_ID_DEADLY_POWER   = "004";
    public const string REINFORCE_ID_DEADLY_TIME    = "005";
    public const string REINFORCE_ID_ATTACK         = "006";
    public const string REINFORCE_ID_MOVE_SPEED     = "007";
    public const string REINFORCE_ID_RANGE          = "008";
    public const string REINFORCE_ID_ATTACK_INTERVAL = "009";
    public const string REINFORCE_ID_RELOAD_INTERVAL = "010";
    public const string REINFORCE_ID_ATTACK_COUNT = "011";
    public const string REINFORCE_ID_ATTACK_BULLET_SPEED = "012";

    /**
     * 音楽の設定変数名
     */
    public const string PREFS_BGM = "SettingBGM";
    public const string PREFS_SE = "SettingSE";

    /**
     * ID保存、認証キー保存
     */
    public const string PREFS_USER_ID = "UserID";
    /// <summary>
    /// These are only PlayerPrefs key names; the values saved under them are handled elsewhere.
    /// </summary>
    public const string PREFS_AUTH_PASS = "AuthPass";

    /**
     * 課金情報変数名
     */
    public const string PREFS_PRODUCTID_SAVE = "productIdSave";
    public const string PREFS_RECEIPT_SAVE = "receiptSave";
    public const string PREFS_PAYLOAD_SAVE = "payloadSave";
    public const string PREFS_ORDERID_SAVE = "orderIdSave";

    /**
     * 持てる武器の本数
     */
    public const int MAX_WEAPON_POSSESSION = 3;
    /// <summary>
    /// Starts at MAX_WEAPON_POSSESSION and can be changed at runtime, but GetWeaponEdit sizes its
    /// array with the constant, not with this field.
    /// </summary>
    public static int weaponPossession = MAX_WEAPON_POSSESSION;

    /**
     * 編成番号
     */
    public const string PREFS_WEAPON_EDIT_INDEX = "WeaponEditIndex";

    /**
     * 武器の編成を保存する
     */
    public const string PREFS_WEAPON_EDIT_1 = "WeaponEdit1";
    /// <summary>
    /// GetWeaponEdit maps edit index 2 to 5 onto these keys; 1, an unsaved index (0) and any other
    /// value all fall back to WeaponEdit1.
    /// </summary>
    public const string PREFS_WEAPON_EDIT_2 = "WeaponEdit2";
    public const string PREFS_WEAPON_EDIT_3 = "WeaponEdit3";
    public const string PREFS_WEAPON_EDIT_4 = "WeaponEdit4";
    public const string PREFS_WEAPON_EDIT_5 = "WeaponEdit5";

    /// <summary>
    /// GetWeaponEdit writes this string into every loadout slot that is missing or empty.
    /// </summary>
    public const string WEAPON_EMPTY_EDIT = "-1";

    /**
     * 操作しているキャラクターID
     */
    public const string PREFS_LAST_MAIN_CHARACTER_ID = "LastMainCharacterId";

    /// <summary>
    /// Character IDs use the same three-digit format as the reinforce IDs, so "001" is both
    /// JACKS_ID and REINFORCE_ID_HP; an ID is unique only within its own set.
    /// </summary>
    public const string JACKS_ID = "001";
    public const string PETRO_ID = "002";
    public const string FRED_ID = "003";
    public const string CAVELL_ID = "004";
    public const string SILT_ID = "005";
    public const string BERKOFF_ID = "006";
    public const string EXECUTIVE_ID = "007";
    public const string LEADER_ID = "008";
    public const string COO_ID = "009";

    /**
     * 最後に遊んでいたステージ番号を保存する用
     */
    public const string PREFS_LAST_SCENARIO_NUMBER = "LastScenarioNumber";
    /// <summary>
    /// Key names for the last-played scenario, chapter and stage; together they identify one stage.
    /// </summary>
    public const string PREFS_LAST_CHAPTER_NUMBER = "LastChapterNumber";
    public const string PREFS_LAST_STAGE_NUMBER = "LastStageNumber";

   
    /**
     * パス
     */
    public const string BACKGROUND_PATH = "Background/background";
    /// <summary>
    /// WEAPON_PATH and CHARACTER_ICON_PATH end in a slash so an ID can be appended as a file name;
    /// BACKGROUND_PATH does not, so any appended text becomes part of the file name.
    /// </summary>
    public const string WEAPON_PATH = "Weapon/";
    public const string CHARACTER_ICON_PATH = "Game/Icon/";

    /**
     * 体力最大
     */
    public const int MAX_STAMINA = 100;

    /**
     * 持てるダイヤの上限
     */
    public const int MAX_DIA = 999999;

    /**
     * 持てるコインの最大数
     */
    public const int MAX_COIN = 999999;

    /**
     * 最大章数
     */
    public const int MAX_CHAPTER_NUM = 8;

    /**
     * 最大ステージ数
     */
    public const int MAX_STAGE_NUM = 10;

    //***********************************************************
    //広告
    //***********************************************************
    /**
     * maio広告ID
     */
    public const string MAIO_ADS_ID_ANDROID = "YOUR_MAIO_MEDIA_ID_ANDROID";
    /// <summary>
    /// There is one ad ID per platform; pick it to match the build target.
    /// </summary>
    public const string MAIO_ADS_ID_IOS = "YOUR_MAIO_MEDIA_ID_IOS";

    /**
     * アイモバイル広告ID(IOS)
     */
    public const string IMOBILE_BANNER_IOS_PID = "YOUR_IMOBILE_PUBLISHER_ID";
    /// <summary>
    /// The iOS banner needs three IDs: publisher, media and spot.
    /// </summary>
    public const string IMOBILE_BANNER_IOS_MID = "YOUR_IMOBILE_MEDIA_ID_IOS";
    public const string IMOBILE_BANNER_IOS_SID = "YOUR_IMOBILE_SPOT_ID_IOS";

    /**
     * アイモバイル広告ID(ANDROID)
     */
    public const string IMOBILE_BANNER_ANDROID_PID = "YOUR_IMOBILE_PUBLISHER_ID";
    /// <summary>
    /// The Android publisher ID has the same value as the iOS one, while the media and spot IDs
    /// differ.
    /// </summary>
    public const string IMOBILE_BANNER_ANDROID_MID = "YOUR_IMOBILE_MEDIA_ID_ANDROID";
    public const string IMOBILE_BANNER_ANDROID_SID = "YOUR_IMOBILE_SPOT_ID_ANDROID";


}

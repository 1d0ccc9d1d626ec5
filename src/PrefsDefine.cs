/// <summary>
/// PlayerPrefs定義
/// </summary>
public class PrefsDefine
{ 
    /// <summary>
    /// These are PlayerPrefs keys, and each value must be unique, because two constants with the
    /// same text would read and write the same stored entry.
    /// </summary>
    public const string PREFS_INIT_SETTING = "initSetting";
    public const string PREFS_GAME_TUTORIAL_PLAY = "gameTutorialPlay";
    public const string PREFS_TERMS_OF_SERVICE = "TermsOfServiceFlg";
    /// <summary>
    /// The key text is what is stored on the device, so changing a value loses anything already
    /// saved under the old key.
    /// </summary>
    public const string PREFS_ARGS_CLEAR_FLG = "clearFlg";
    public const string PREFS_ARGS_MISSION_1 = "mission1";
    public const string PREFS_ARGS_MISSION_2 = "mission2";
    public const string PREFS_ARGS_MISSION_3 = "mission3";
    public const string PREFS_ARGS_SPECIAL_COUNT = "specialCount";
    public const string PREFS_ARGS_CONTINUE_COUNT = "continueCount";
    public const string PREFS_ARGS_REVEIVED_DAMAGE_COUNT = "reveivedDamageCount";
    public const string PREFS_ARGS_WEAPON_INFO = "weaponInfo";
    public const string PREFS_ARGS_ENEMY_INFO = "enemyInfo";
    /// <summary>
    /// The ads keys differ from the others in starting with a capital letter; lookups match the
    /// exact text.
    /// </summary>
    public const string PREFS_ADS_CONTINUE_DATE = "AdsContinueDate";
    public const string PREFS_ADS_SQUARE_EXP_DATE = "AdsSquareExpDate";
    /// <summary>
    /// The key under which a purchase receipt is kept.
    /// </summary>
    public const string PREFS_PURCHASE_RECEIPT = "purchaseReceipt";
}

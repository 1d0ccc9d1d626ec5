/// <summary>
/// ネットワーク通信
/// </summary>
public class NetworkDefine
{
    /// <summary>
    /// Static rather than const, so the endpoint can be reassigned while running, unlike the action
    /// IDs below, which are fixed when compiled.
    /// </summary>
    public static string SERVER_URL = "http://games.example/spagun/API/Service.php";

    // アクションID
    public const int ACTION_ID_ADD_USER = 1;
    /// <summary>
    /// The regular IDs run from 1 to 19 with no gaps or repeats; a new action needs a number no
    /// other constant here uses.
    /// </summary>
    public const int ACTION_ID_GET_USER = 2;
    public const int ACTION_ID_LOGIN = 3;
    public const int ACTION_ID_GET_DIA_LIST = 4;
    public const int ACTION_ID_GET_COIN_LIST = 5;
    public const int ACTION_ID_PURCHASE_DIA = 6;
    public const int ACTION_ID_PURCHASE_COIN = 7;
    public const int ACTION_ID_HEAL_STAMINA = 8;
    public const int ACTION_ID_REINFORCE_WEAPON = 9;
    public const int ACTION_ID_REINFORCE_CHARACTER = 10;
    public const int ACTION_ID_START_STAGE = 11;
    public const int ACTION_ID_FINISH_STAGE = 12;
    public const int ACTION_ID_STAGE_CONTINUE = 13;
    /// <summary>
    /// Single and ten-roll gacha are separate actions, each with its own ID.
    /// </summary>
    public const int ACTION_ID_ROLL_1_GACHA = 14;
    public const int ACTION_ID_ROLL_10_GACHA = 15;
    public const int ACTION_ID_WATCH_ADS = 16;
    public const int ACTION_ID_GET_GACHA_LIST = 17;
    public const int ACTION_ID_GET_WEAPON_LIST = 18;
    public const int ACTION_ID_PURCHASE_WEAPON = 19;
    // デバッグ用
    public const int ACTION_ID_DEBUG_CLEAR_STAGE = 100;
    /// <summary>
    /// Debug IDs start at 100, leaving 20 to 99 free and keeping them apart from the regular range.
    /// </summary>
    public const int ACTION_ID_DEBUG_GET_CHARA_EXP = 101;
    public const int ACTION_ID_DEBUG_GET_DIA = 102;
    public const int ACTION_ID_DEBUG_GET_COIN = 103;
    public const int ACTION_ID_DEBUG_REINFORCE_WEAPON = 104;
    public const int ACTION_ID_DEBUG_REINFORCE_CHARACTER = 105;
}

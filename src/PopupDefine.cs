/*
 * Popup timing and prefab path constants. The paths go into PopupArgs.resourcePath, as ErrorCheck
 * does with POPUP_PATH_NORMAL_SMALL.
 */
using UnityEngine;

public class PopupDefine
{

    /// <summary>
    /// This differs from CommonDefine.POPUP_DISP_TIME (0.5).
    /// </summary>
    public const float POPUP_ANIMATION_TIME = 0.2f;

    /**
     * プレハブパス
     */
    public const string POPUP_PATH_NORMAL_SMALL = "Popup/Common/Small";
    public const string POPUP_PATH_YESNO_SMALL = "Popup/Common/SmallYesNo";
    public const string POPUP_PATH_EDITNO_SMALL = "Popup/Common/SmallEditNo";
    /// <summary>
    /// Unlike the shared Common prefabs, this path lies under Menu/Shop.
    /// </summary>
    public const string POPUP_COIN_BUY_CONFIRMATION = "Popup/Menu/Shop/CoinBuyConfirmation";
    public const string POPUP_PURCHASE = "Popup/Common/Purchase";
    public const string POPUP_STAMINA = "Popup/Common/Stamina";
    public const string POPUP_REINFORCE_WEAPON = "Popup/Common/ReinforceWeapon";
    public const string POPUP_REINFORCE_WEAPON_CONFIRMATION = "Popup/Common/ReinforceWeaponConfirmation";
    public const string POPUP_WEAPON_EDIT = "Popup/Common/WeaponEdit";
    public const string POPUP_REINFORCE_CHARA = "Popup/Common/ReinforceCharacter";
    public const string POPUP_REINFORCE_CHARA_CONFIRMATION = "Popup/Common/ReinforceCharacterConfirmation";
    public const string POPUP_STAGESELECT = "Popup/Common/StagePopup";
    /// <summary>
    /// These two paths lie under the Game folder.
    /// </summary>
    public const string POPUP_GAME_TUTORIAL = "Popup/Game/Tutorial";
    public const string POPUP_GAME_CONTINUE = "Popup/Game/Continue";
}

/*
 * Keeps menu state across scene loads: static fields hold selections, gacha results and match
 * weapon IDs, while nowScene and nextScene belong to each component instance.
 */
using UnityEngine;

public class MenuParameters : MonoBehaviour {
    public static int editDetailIndex = 0;
    public static string selectedTraningCharaId = string.Empty;
    public static string selectCharaPictureBookId = "000";
    public static string selectWeaponPictureBookId = "00000";
    public static string selectEnemyPictureBookId = "00000";
    public static string gachaResult = string.Empty;
    /// <summary>
    /// Starts null, unlike the other statics.
    /// </summary>
    public static string[] gachaResult2;
    // シーン名、次に呼び出されるシーン名を記録
    public MenuDefine.MENU_SCENE_NAME nowScene;
    public MenuDefine.MENU_SCENE_NAME nextScene;
    // マッチ開始前に格納するパラメータたち
    public static string matchWeaponId;
    /// <summary>
    /// Ten slots, each null until filled.
    /// </summary>
    public static string[] matchWeaponIdArray = new string[10];
}

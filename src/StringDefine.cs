/*
 * Shared display labels for weapon details and unlock text, kept in one place for scripts to use.
 */
using UnityEngine;

/// <summary>
/// Sctipt間の文字列をすべてまとめておいておく
/// </summary>
public class StringDefine
{
    /// <summary>
    /// These static readonly values are read at runtime, while the const fields below are copied
    /// into callers at compile time.
    /// </summary>
    public static readonly string GUN_NAME_LABEL = "名称：";
    public static readonly string GUN_HITPOINT_LABEL = "耐久：";
    public static readonly string GUN_COST_LABEL = "コスト：";
    public static readonly string GUN_ATTACK_LABEL = "威力：";
    public static readonly string GUN_BULLET_LABEL = "装弾数：";
    public static readonly string GUN_THROUGH_LABEL = "貫通力：";
    public static readonly string GUN_BULLETSPEED_LABEL = "弾速：";
    public static readonly string GUN_COOLTIME_LABEL = "CT：";
    public static readonly string GUN_SPPED_LABEL = "機動力：";
    public static readonly string GUN_RANGEDISTANCE_LABEL = "射程距離：";
    public static readonly string GUN_FIRESPEED_LABEL = "射撃レート：";
    public static readonly string GUN_LOADINGSPEED_LABEL = "装填時間：";
    public static readonly string GUN_FIRING_LABEL = "同時発射数：";
    public static readonly string GUN_UNLOOK_NUM_LABEL = "未解放武器：";
    public static readonly string GUN_UNLOOK_CONDITION_LABEL = "解放条件";
    /// <summary>
    /// Callers put a number between the two parts, for example "Chapter " + 3 + " CLEAR" gives
    /// "Chapter 3 CLEAR".
    /// </summary>
    public const string GUN_UNLOOK_CONDITION_FORWARD = "Chapter ";
    public const string GUN_UNLOOK_CONDITION_BEHIND = " CLEAR";

    /// <summary>
    /// Unlike 'Chapter ' above, this one has no trailing space, so a number appended directly gives
    /// "Chapter3 威力増".
    /// </summary>
    public const string GUN_SPECIALEFFECTS_LABEL_FORWARD = "Chapter";
    public const string GUN_SPECIALEFFECTS_LABEL_BEHIND = " 威力増";
}

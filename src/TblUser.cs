/*
 * Serializable user record: purchased and free dia kept apart, coin, stamina with heal timing, ad
 * timing, and running totals.
 */
using System;

/// <summary>
/// ユーザーテーブル
/// </summary>
[System.Serializable]
public class TblUser
{
    public string userId = string.Empty;
    public string authPass = string.Empty;
    public int purchaseDia;
    public int freeDia;
    public int coin;
    public int stamina;
    /// <summary>
    /// DateTime.Now gives the local time at construction, not a fixed start value.
    /// </summary>
    public DateTime lastHealStamina = DateTime.Now;
    public int nextHealSeconds;
    public DateTime lastWatchAds = DateTime.Now;
    public int nextAdsSeconds;
    public int totalConsumeStamina;
    public int totalGetCoin;
    public int totalDefeatEnemy;
    public int totalCreateWeapon;
}

/*
 * Defines the single gacha roll request. It sends its gacha under the key gachaId and reads back
 * the user, the weapon list and a result string.
 */
using UnityEngine;

/// <summary>
/// ガチャ1回
/// </summary>
public class Roll1GachaAPIData : APIData
{
    public const string ARGS_GACHA_ID = "gachaId";

    protected override int actionId()
    {
        return 14;
    }

    public class Response : APIData.BaseResponse
    {
        public TblUser userData;
        public TblWeaponPossession[] userWeapon;
        /// <summary>
        /// Starts as an empty string, not null.
        /// </summary>
        public string gachaResult = string.Empty;
    }
}

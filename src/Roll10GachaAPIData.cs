/*
 * Request for action 15 with a gachaId field; the reply carries user data, owned weapons and the
 * gacha results as strings.
 */
using UnityEngine;

public class Roll10GachaAPIData : APIData
{
    public const string ARGS_GACHA_ID = "gachaId";

    protected override int actionId()
    {
        return 15;
    }

    public class Response : BaseResponse
    {
        public TblUser userData;
        public TblWeaponPossession[] userWeapon;
        public string[] gachaResult;
    }
}

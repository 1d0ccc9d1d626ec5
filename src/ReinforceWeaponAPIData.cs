/*
 * Request for action 9 with a weaponId field; the reply carries updated user data and the owned
 * weapons.
 */
using UnityEngine;

public class ReinforceWeaponAPIData : APIData
{
    public const string ARGS_WEAPON_ID = "weaponId";

    protected override int actionId()
    {
        return 9;
    }

    public class Response : BaseResponse
    {
        public TblUser userData;
        public TblWeaponPossession[] userWeapon;
    }
}

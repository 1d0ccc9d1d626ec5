/*
 * Request for action 19 whose item field is named weaponId; the reply carries user data and a List
 * of possessed weapons.
 */
using System.Collections.Generic;
using UnityEngine;

public class PurchaseWeaponAPIData : APIData
{
    public const string ARGS_ITEM_ID = "weaponId";

    protected override int actionId()
    {
        return 19;
    }

    public class Response : BaseResponse
    {
        public TblUser userData;
        public List<TblWeaponPossession> weaponPossession;
    }
}

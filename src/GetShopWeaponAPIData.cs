/*
 * Request for action 18 with no extra fields; the reply lists MstShopWeapon items.
 */
using UnityEngine;

public class GetShopWeaponAPIData : APIData
{

    protected override int actionId()
    {
        return 18;
    }

    public class Response : BaseResponse
    {
        public MstShopWeapon[] itemList;
    }
}

/*
 * Request for action 4 with no extra fields; the reply lists MstShopDia items.
 */
using UnityEngine;

public class GetShopDiaAPIData : APIData
{

    protected override int actionId()
    {
        return 4;
    }

    public class Response : BaseResponse
    {
        public MstShopDia[] itemList;
    }
}

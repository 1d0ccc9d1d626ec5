/*
 * Request for action 5 with no extra fields; the reply lists MstShopCoin items.
 */
using UnityEngine;

public class GetShopCoinAPIData : APIData
{

    protected override int actionId()
    {
        return 5;
    }

    public class Response : BaseResponse
    {
        public MstShopCoin[] itemList;
    }
}

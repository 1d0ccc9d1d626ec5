/*
 * Request for action 7 with an itemId field; the reply carries the updated user data.
 */
using UnityEngine;

public class PurchaseCoinAPIData : APIData
{
    public const string ARGS_ITEM_ID = "itemId";
    protected override int actionId()
    {
        return 7;
    }

    public class Response : BaseResponse
    {
        public TblUser userData;
    }
}

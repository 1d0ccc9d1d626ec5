/*
 * Request for action 6 that sends itemId and receipt fields; the reply carries updated user data
 * and a list of item IDs.
 */
using UnityEngine;

public class PurchaseDiaAPIData : APIData
{
    public const string ARGS_ITEM_ID = "itemId";
    public const string ARGS_RECEIPT = "receipt";

    protected override int actionId()
    {
        return 6;
    }

    [System.Serializable]
    public class Response : BaseResponse
    {
        public TblUser userData;
        public string[] itemIdList;
    }
}

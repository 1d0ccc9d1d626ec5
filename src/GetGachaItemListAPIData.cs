/*
 * Request for action 17 with a gachaId field; the reply lists gacha items plus one probability
 * value.
 */
using UnityEngine;

public class GetGachaItemListAPIData : APIData
{
    public const string ARGS_GACHA_ID = "gachaId";

    protected override int actionId()
    {
        return 17;
    }

    public class Response : BaseResponse
    {
        public MstGachaItem[] gachaItem;
        public float probability;
    }
}

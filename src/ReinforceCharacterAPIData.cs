/*
 * Request for action 10 that sends charaId and reinforceId fields; the reply carries updated user
 * data, owned characters and their reinforcement records.
 */
using UnityEngine;

public class ReinforceCharacterAPIData : APIData
{
    public const string ARGS_CHARA_ID = "charaId";
    public const string ARGS_REINFORCE_ID = "reinforceId";

    protected override int actionId()
    {
        return 10;
    }

    public class Response : BaseResponse
    {
        public TblUser userData;
        public TblCharaPossession[] userCharaPossession;
        public TblCharaReinforce[] userCharaReinforce;
    }
}

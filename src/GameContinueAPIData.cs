/*
 * Request for action 13; the reply carries updated user data and a continueResult flag.
 */
using UnityEngine;

public class GameContinueAPIData : APIData
{
    protected override int actionId()
    {
        return 13;
    }

    public class Response : BaseResponse
    {
        public TblUser userData;
        public bool continueResult;
    }
}

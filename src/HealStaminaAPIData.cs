/*
 * Request for action 8; the reply carries updated user data and a healStaminaResult flag.
 */
using UnityEngine;

public class HealStaminaAPIData : APIData
{
    protected override int actionId()
    {
        return 8;
    }

    public class Response : BaseResponse
    {
        public TblUser userData;
        public bool healStaminaResult;
    }
}

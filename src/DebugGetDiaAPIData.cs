/*
 * Debug request sent as action 102 with no extra fields; its reply adds a debugResult flag.
 */
using UnityEngine;

public class DebugGetDiaAPIData : APIData
{

    protected override int actionId()
    {
        return 102;
    }

    [System.Serializable]
    public class Response : BaseResponse
    {
        public bool debugResult;
    }
}

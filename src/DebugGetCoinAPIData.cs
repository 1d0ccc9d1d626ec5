/*
 * Debug request sent as action 103 with no extra fields; its reply adds a debugResult flag.
 */
using UnityEngine;

public class DebugGetCoinAPIData : APIData
{

    protected override int actionId()
    {
        return 103;
    }

    [System.Serializable]
    public class Response : BaseResponse
    {
        public bool debugResult;
    }
}

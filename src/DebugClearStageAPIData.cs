/*
 * Debug request sent as action 100 with scenario and chapter fields named by its constants; the
 * reply adds a debugResult flag.
 */
using UnityEngine;

public class DebugClearStageAPIData : APIData
{
    public const string ARGS_SCENARIO_ID = "scenarioId";
    public const string ARGS_CHAPTER_ID = "chapterId";

    protected override int actionId()
    {
        return 100;
    }

    [System.Serializable]
    public class Response : BaseResponse
    {
        public bool debugResult;
    }
}

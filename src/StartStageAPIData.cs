/*
 * Defines the stage-start request. It sends scenario, chapter, stage and character IDs under these
 * key names and reads back updated user data.
 */
using UnityEngine;

/// <summary>
/// ステージ開始
/// </summary>
public class StartStageAPIData : APIData
{
    public const string ARGS_SCENARIO_ID = "scenarioId";
    public const string ARGS_CHAPTER_ID = "chapterId";
    public const string ARGS_STAGE_ID = "stageId";
    public const string ARGS_CHARA_ID = "charaId";

    protected override int actionId()
    {
        return 11;
    }

    public class Response : APIData.BaseResponse
    {
        public TblUser userData;
    }
}

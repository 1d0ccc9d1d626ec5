/// <summary>
/// ステージテーブル
/// </summary>
[System.Serializable]
public class TblStage
{
    public string userId = string.Empty;
    public int scenarioId;
    public int chapterId;
    public int stageId;
    /// <summary>
    /// The clear and mission flags are strings that default to "0", so they must be compared as
    /// text, not as bools.
    /// </summary>
    public string clearFlg = "0";
    public string mission1 = "0";
    public string mission2 = "0";
    public string mission3 = "0";
}

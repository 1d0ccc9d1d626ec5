/// <summary>
/// ステージマスターデータ
/// </summary>
[System.Serializable]
public class MstStage
{
    public int scenarioId;
    public int chapterId;
    public int stageId;
    /// <summary>
    /// "000"は最後に操作したキャラクター
    /// </summary>
    public string characterId = string.Empty;
    /// <summary>
    /// 0:敵全滅 1:ボス撃破
    /// </summary>
    public int clearKind;
    public int backgroundId;
    public int timezone;
    public int floorId;
    public int soundId;
    public int coin;
    public int exp;
    /// <summary>
    /// 0は会話なし
    /// </summary>
    public int beforeTalkingId;
    public int afterTalkingId;
}

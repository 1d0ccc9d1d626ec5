/// <summary>
/// ステージ出現敵マスターデータ
/// </summary>
[System.Serializable]
public class MstStageEnemy
{
    /// <summary>
    /// Like MstStage, rows carry scenarioId, chapterId and stageId as separate ints rather than as
    /// one combined key.
    /// </summary>
    public int scenarioId;
    public int chapterId;
    public int stageId;
    /// <summary>
    /// bossEnemyFlgが1ならMstEnemyBossのID、0ならMstEnemyのID
    /// </summary>
    public string enemyId = string.Empty;
    public float popSeconds;
    public int enemyLevel;
    public float bigScale;
    public int loopFlg;
    public int bossEnemyFlg;
    public int stageBossFlg;
}

/// <summary>
/// 敵撃破テーブル
/// </summary>
[System.Serializable]
public class TblDefeatedEnemy
{
    public string userId = string.Empty;
    public string enemyId = string.Empty;
    /// <summary>
    /// defeatedCount starts at zero for a new row.
    /// </summary>
    public int defeatedCount;
}

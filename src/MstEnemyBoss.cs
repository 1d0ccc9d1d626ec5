/// <summary>
/// ボス敵マスターデータ
/// </summary>
[System.Serializable]
public class MstEnemyBoss
{
    /// <summary>
    /// Has the same stat fields as MstEnemy, but with two attack kinds and three attack sounds, so
    /// attackSound3 has no kind at the same index.
    /// </summary>
    public string enemyBossId = string.Empty;
    public string prefabName = string.Empty;
    public float hp;
    public float attack;
    public float range;
    public float moveSpeed;
    public float attackInterval;
    /// <summary>
    /// 攻撃エフェクト・攻撃音の名前、"-"はなし
    /// </summary>
    public string attackKind1 = string.Empty;
    public string attackKind2 = string.Empty;
    public string attackSound1 = string.Empty;
    public string attackSound2 = string.Empty;
    public string attackSound3 = string.Empty;
}

/// <summary>
/// 敵マスターデータ
/// </summary>
[System.Serializable]
public class MstEnemy
{
    public string enemyId = string.Empty;
    public string prefabName = string.Empty;
    /// <summary>
    /// Stats are plain floats here, unlike MstCharacter, whose stats are rank letters resolved
    /// through MstParameter.
    /// </summary>
    public float hp;
    public float attack;
    public float range;
    public float moveSpeed;
    public float attackInterval;
    /// <summary>
    /// 攻撃エフェクト・攻撃音の名前、"-"はなし
    /// </summary>
    public string attackKind = string.Empty;
    public string attackSound = string.Empty;
}

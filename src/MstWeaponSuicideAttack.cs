/// <summary>
/// 武器の特殊効果マスターデータ（このシナリオ・チャプターでは兵士のHPと攻撃力が上がる）
/// </summary>
[System.Serializable]
public class MstWeaponSuicideAttack
{
    /// <summary>
    /// Unlike MstStageEnemy, it carries no stageId, so a row names only a scenario and a chapter.
    /// </summary>
    public string weaponId = string.Empty;
    public int scenarioId;
    public int chapterId;
}

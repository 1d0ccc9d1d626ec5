/// <summary>
/// 武器店マスターデータ
/// </summary>
[System.Serializable]
public class MstShopWeapon
{
    /// <summary>
    /// Each row links a weaponId to its price and to scenario, chapter and level values.
    /// </summary>
    public string weaponId = string.Empty;
    public int price;
    public int chapterId;
    public int specialEffectsChapterId;
    public int scenarioId;
    public int level;
}

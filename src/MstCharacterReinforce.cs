/// <summary>
/// キャラクター強化項目マスターデータ
/// </summary>
[System.Serializable]
public class MstCharacterReinforce
{
    public string reinforceId = string.Empty;
    /// <summary>
    /// The cap on a reinforce level; levelUpTblId selects the MstLevelUp rows.
    /// </summary>
    public int maxLevel;
    public string levelUpTblId = string.Empty;
}

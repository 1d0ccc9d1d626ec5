/// <summary>
/// キャラクター強化テーブル
/// </summary>
[System.Serializable]
public class TblCharaReinforce
{
    public string userId = string.Empty;
    public string charaId = string.Empty;
    /// <summary>
    /// Each row pairs a user, character and reinforceId with a level and exLevel, both starting at
    /// zero.
    /// </summary>
    public string reinforceId = string.Empty;
    public int level;
    public int exLevel;
}

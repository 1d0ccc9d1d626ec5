/// <summary>
/// キャラクター所持テーブル
/// </summary>
[System.Serializable]
public class TblCharaPossession
{
    public string userId = string.Empty;
    public string charaId = string.Empty;
    /// <summary>
    /// exp and the used, dead and won counts are ints that start at zero.
    /// </summary>
    public int exp;
    public int usedCount;
    public int deadCount;
    public int wonCount;
}

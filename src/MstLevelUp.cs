/// <summary>
/// レベルアップマスターデータ
/// </summary>
[System.Serializable]
public class MstLevelUp
{
    public string levelUpTblId = string.Empty;
    /// <summary>
    /// nowLevelから次のレベルに上げるのに必要な量（武器はコイン、キャラクターは経験値）
    /// </summary>
    public int nowLevel;
    public int needCoin;
}

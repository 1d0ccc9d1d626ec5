/// <summary>
/// キャラクター図鑑マスターデータ
/// </summary>
[System.Serializable]
public class MstCharaPictureBook
{
    /// <summary>
    /// Matched against MenuParameters.selectCharaPictureBookId by the gallery detail screen.
    /// </summary>
    public string characterId = string.Empty;
    public string characterName = string.Empty;
}

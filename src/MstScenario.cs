/// <summary>
/// シナリオマスターデータ
/// </summary>
[System.Serializable]
public class MstScenario
{
    /// <summary>
    /// 同じtalkingIdの行を並び順に再生する
    /// </summary>
    public int talkingId;
    /// <summary>
    /// 1:キャラ会話 2:背景変更 3:キャラ移動 4:各エフェクト、detailはカンマ区切りの引数
    /// </summary>
    public int actionId;
    public string characterId = string.Empty;
    public string detail = string.Empty;
    public string text = string.Empty;
}

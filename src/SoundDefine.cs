/// <summary>
/// サウンド定義
/// </summary>
public class SoundDefine
{
    /// <summary>
    /// BGM
    /// </summary>
    public enum BGM_KIND
    {
        Menu = 0,
        /// <summary>
        /// Max follows the real kinds, so its value equals their count.
        /// </summary>
        Max,
    }

    /// <summary>
    /// SE
    /// </summary>
    public enum SE_KIND
    {
        Button = 0,
        Max,
    }

    /// <summary>
    /// SE（タイトルシーン用）
    /// 再生位置を変更する場合に使用する
    /// </summary>
    public enum SE_KIND_TITLE
    {
        CallJacks = 0,
        CallPtro,
        Max,
    }
}

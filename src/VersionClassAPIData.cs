/// <summary>
/// アップデート情報（BaseResponse.update_version）
/// </summary>
[System.Serializable]
public class VersionClassAPIData
{
    /// <summary>
    /// True when the client is older than versionId; url is then where to update.
    /// </summary>
    public bool updateFlg;
    public string versionId;
    public string url;
}

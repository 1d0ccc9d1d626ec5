/// <summary>
/// パラメータマスターデータ
/// </summary>
[System.Serializable]
public class MstParameter
{
    /// <summary>
    /// Together, reinforceId, rank and level pick one row; ParameterGridLayout displays its value.
    /// </summary>
    public string reinforceId = string.Empty;
    public string rank = string.Empty;
    public int level;
    public float value;
}

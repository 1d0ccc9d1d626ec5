/// <summary>
/// ガチャ対象武器のマスターデータ
/// </summary>
[System.Serializable]
public class MstGachaItem
{
    /// <summary>
    /// weaponId defaults to an empty string, so an unset row never holds null.
    /// </summary>
    public string weaponId = string.Empty;
    public int exLevel;
    public int maxExLevel;
}

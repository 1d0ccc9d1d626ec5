/// <summary>
/// 武器所持テーブル
/// </summary>
[System.Serializable]
public class TblWeaponPossession
{
    public string userId = string.Empty;
    public string weaponId = string.Empty;
    /// <summary>
    /// level and exLevel start at 1, not 0, for a newly made row.
    /// </summary>
    public int level = 1;
    public int exLevel = 1;
}

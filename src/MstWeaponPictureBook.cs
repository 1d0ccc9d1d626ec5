/// <summary>
/// 武器図鑑マスターデータ
/// </summary>
[System.Serializable]
public class MstWeaponPictureBook
{
    /// <summary>
    /// GachaList and the weapon gallery detail screen find the row by weaponId and show its
    /// weaponName.
    /// </summary>
    public string weaponId = string.Empty;
    public string weaponName = string.Empty;
}

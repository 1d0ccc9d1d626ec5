using UnityEngine;

/// <summary>
/// On each of the ten result images; GachaChangeWeaponLevelUpText writes New or the upgrade label
/// into its weaponLevelUpText.
/// </summary>
public class TenGachaAnime : MonoBehaviour
{
    public Transform weaponLevelUpText;
}

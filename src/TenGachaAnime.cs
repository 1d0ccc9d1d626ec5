using UnityEngine;

public class TenGachaAnime : MonoBehaviour
{
    public Transform weaponLevelUpText;
}

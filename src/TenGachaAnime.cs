using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On each of the ten result images: it shows its prize's weapon, and GachaChangeWeaponLevelUpText
/// writes New or the upgrade label into its weaponLevelUpText.
/// </summary>
public class TenGachaAnime : MonoBehaviour
{
    public Transform weaponLevelUpText;

    /// <summary>
    /// 親のgachaAnimeImageの中の位置にあたるガチャ結果の武器を表示する
    /// </summary>
    void Start()
    {
        int index = System.Array.IndexOf(transform.parent.GetComponent<GachaChangeWeaponLevelUpText>().gachaAnimeImage, transform);
        GetComponent<Image>().sprite = Resources.Load<Sprite>(CommonDefine.WEAPON_PATH + MenuParameters.gachaResult2[index]);
    }
}

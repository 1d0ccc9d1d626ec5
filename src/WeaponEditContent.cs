/*
 * Fills a scrolling list with candidate weapons for one slot of the current loadout. The weapon
 * already in that slot, if any, is added first with its flag set to true. Then each owned weapon
 * follows if it has a master record, has a charaWeaponFlg other than 1 and is not in the current
 * loadout. Items whose SetParameter returns null are destroyed, and the list is scrolled to the
 * top.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 現在の武器編成情報から、編成内容を表示する領域作成
/// </summary>
public class WeaponEditContent : MonoBehaviour
{
    // [必須] 武器プレハブのゲームオブジェクト取得
    [SerializeField] private GameObject weaponItemPrefab;

    void Start()
    {
        AddItem();
    }

    /// <summary>
    /// ユーザーの現在の所持武器情報から、編成情報の表示内容を作成する
    /// </summary>
    private void AddItem()
    {
        var commonParameter = CommonObjectFind.GetCommonObjectFind().GetComponent<CommonParameters>();
        var mstData = CommonObjectFind.GetCommonObjectFind().mstData;
        if (mstData == null)
        {
            Debug.LogError("エラー：マスタデータが見つかりませんでした");
            //取得できなかったので何もしないで終わる
            return;
        }

        // MenuParameters.editDetailIndex picks the slot being edited. "-1" marks an empty slot,
        // which gets no leading item.
        if (CommonFunction.GetWeaponEdit()[MenuParameters.editDetailIndex] != "-1")
        {
            var weaponEditInstance = GameObject.Instantiate(weaponItemPrefab, transform);
            var userWeapon = commonParameter.userWeapon.Find(data => data.weaponId == CommonFunction.GetWeaponEdit()[MenuParameters.editDetailIndex]);
            var setResult = weaponEditInstance.GetComponent<WeaponEditSelectItem>().SetParameter(userWeapon, mstData, true);
            if (setResult == null)
            {
                Destroy(weaponEditInstance);
            }
        }

        // Items follow the order of commonParameter.userWeapon.
        foreach (var userWeapon in commonParameter.userWeapon)
        {
            var mstWeapon = mstData.mstWeapon.Find(data => data.weaponId == userWeapon.weaponId);
            if (mstWeapon == null || mstWeapon.charaWeaponFlg == 1)
            {
                continue;
            }
  
            //すでに編成済みの武器は処理しない
            if (SkipEditWeapon(userWeapon))
            {
                continue;
            }

            var soldierItem = Instantiate(weaponItemPrefab);
            soldierItem.transform.SetParent(transform, false);
            var result = soldierItem.GetComponent<WeaponEditSelectItem>().SetParameter(userWeapon, mstData, false);
            if (result == null)
            {
                Destroy(soldierItem);
            }
        }

        // In a ScrollRect a vertical normalized position of 1 is the top, so the first item starts
        // in view.
        this.transform.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// 編成が終わっている場合はスキップ
    /// </summary>
    /// <param name="userWeapon">現在所持している武器</param>
    private bool SkipEditWeapon(TblWeaponPossession userWeapon)
    {
        var weaponEdit = CommonFunction.GetWeaponEdit();
        // A weapon in any slot of the loadout is skipped, including the one added first above, so
        // it is not listed twice.
        if (System.Array.IndexOf(weaponEdit, userWeapon.weaponId) != -1)
        {
            return true;
        }

        return false;
    }
}

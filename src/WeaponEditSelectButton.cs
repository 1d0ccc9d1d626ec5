/*
 * Plays the button sound and passes weaponId to the WeaponEditSelectContent three parents up when
 * a weapon in the selection list is tapped.
 */
using UnityEngine;

//武器編成ボタン
public class WeaponEditSelectButton : MonoBehaviour
{
    // 武器IDを取得する
    [System.NonSerialized] public string weaponId;
    private CommonObjectFind commonObjectFind;

    void Start()
    {
        commonObjectFind = CommonObjectFind.GetCommonObjectFind();
    }
    
    // タップしたときの処理
    public void TapButton()
    {
        // 操作受付チェック
        bool isOperatable = !commonObjectFind.commonParameters.cantTouch &&
                            commonObjectFind.commonParameters.isDispPopup <= 0 &&
                            !commonObjectFind.commonParameters.isConnecting;
        // 操作受付不可
        if (!isOperatable)
        {
            Debug.Log("操作制限中");
            return;
        }

        commonObjectFind.seManager.GetComponent<SeManager>().PlaySe(SoundDefine.SE_KIND.Button);

        // 武器編成のタップ処理
        transform.parent.parent.parent.GetComponent<WeaponEditSelectContent>().TapBuyButton(weaponId);
    }
}

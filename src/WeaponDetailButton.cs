/*
 * List item for one shop weapon. A tap is ignored while touch is locked, a popup is open or a
 * request is in flight. Otherwise it plays the button sound, passes weaponId, sellFlag and index
 * to the parent's WeaponContent, and then highlights itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class WeaponDetailButton : MonoBehaviour {

    [NonSerialized]
    public string weaponId;
    [SerializeField]
    private Sprite activeButton;
    [SerializeField]
    private Sprite notActiveButton;
    // このフラグがTrueになっている場合ボタンとして機能する
    public bool sellFlag;
    public int index;
    private CommonObjectFind commonObjectFind;

    void Start()
    {
        commonObjectFind = CommonObjectFind.GetCommonObjectFind();
    }

    //押した場合表示領域を選択武器に対応した情報に変更し、タップ反応を無効にする
    public void TapButton()
    {
        // 操作制限中の場合、処理を行わない
        if ( (commonObjectFind.commonParameters.cantTouch) || (commonObjectFind.commonParameters.isDispPopup > 0) || commonObjectFind.commonParameters.isConnecting)
        {
            Debug.Log("操作制限中");
            return;
        }

            // WeaponContent is read from the direct parent, so the item must stay a child of that
            // object.
            commonObjectFind.seManager.GetComponent<SeManager> ().PlaySe (SoundDefine.SE_KIND.Button);
            transform.parent.GetComponent<WeaponContent>().WeaponDetailButton(weaponId, sellFlag, index);

            // Every sibling, which must have an Image, is reset to notActiveButton before this one
            // is set active.
            foreach (Transform child in transform.parent.transform) {
                child.GetComponent<Image>().sprite = notActiveButton;
            }
            transform.GetComponent<Image>().sprite = activeButton;
    }

    public void ActiveSpriteChange()//タブが変わるごとにwkbuttonが消えるの使用武器画像を選択する処理
    {
        transform.GetComponent<Image>().sprite = activeButton;
    }
}

/*
 * Tab button that switches the weapon list to its buttonIndex category. A tap is ignored under the
 * same locks as item taps. Otherwise it plays the button sound, calls TapTabButton on the object
 * named Content, and highlights itself among its siblings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class WeaponTabButton : MonoBehaviour {

    public byte buttonIndex;
    [SerializeField]
    private Sprite activeButton;
    [SerializeField]
    private Sprite notActiveButton;
    private CommonObjectFind commonObjectFind;
    void Start()
    {
        commonObjectFind = CommonObjectFind.GetCommonObjectFind();
    }

    //押した場合選択したタブの武器一覧に切り替える
    public void Tapbutton()
    {
        // 操作制限中の場合、処理を行わない
        if ( (commonObjectFind.commonParameters.cantTouch) || (commonObjectFind.commonParameters.isDispPopup > 0) || commonObjectFind.commonParameters.isConnecting)
        {
            Debug.Log("操作制限中");
            return;
        }

        commonObjectFind.seManager.GetComponent<SeManager> ().PlaySe (SoundDefine.SE_KIND.Button);
        // TapTabButton ignores the tab already selected, but the sprites below are still reset.
        GameObject.Find("Content").GetComponent<WeaponContent>().TapTabButton(buttonIndex);
            foreach (Transform child in transform.parent.transform) {
                child.GetComponent<Image>().sprite = notActiveButton;
            }
            transform.GetComponent<Image>().sprite = activeButton;
    }
}

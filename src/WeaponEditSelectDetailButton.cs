/*
 * Handles a tap on one weapon row. TapButton ignores taps while input is blocked, a popup is open
 * or a connection is running. Otherwise it plays the button sound, sets every sibling row to the
 * inactive sprite and this row to the active one, then asks the parent content to show this
 * weapon's details.
 */
using UnityEngine;

public class WeaponEditSelectDetailButton : MonoBehaviour
{
    [UnityEngine.SerializeField]
    UnityEngine.Sprite activeButton;
    [UnityEngine.SerializeField]
    UnityEngine.Sprite notActiveButton;

    [System.NonSerialized]
    public string weaponId;
    CommonObjectFind commonObjectFind;

    void Start ()
    {
        commonObjectFind = CommonObjectFind.GetCommonObjectFind();
    }


    public void TapButton()
    {
        //操作制限
        if (commonObjectFind.commonParameters.cantTouch || commonObjectFind.commonParameters.isDispPopup > 0 || commonObjectFind.commonParameters.isConnecting)
        {
            Debug.Log("操作制限中");
            return;
        }

        commonObjectFind.seManager.GetComponent<SeManager>().PlaySe(SoundDefine.SE_KIND.Button);

        foreach (Transform child in transform.parent)
        {
            child.GetComponent<UnityEngine.UI.Image>().sprite = notActiveButton;
        }
        GetComponent<UnityEngine.UI.Image>().sprite = activeButton;
        // The parent must carry WeaponEditSelectContent; weaponId is set on each row by
        // WeaponListCreate.
        transform.parent.GetComponent<WeaponEditSelectContent>().WeaponDetailButton(weaponId);
    }

    public void SetActiveSprite ()
    {
        GetComponent<UnityEngine.UI.Image>().sprite = activeButton;
    }
}

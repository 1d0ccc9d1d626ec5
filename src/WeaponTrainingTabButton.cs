/*
 * Acts as one weapon-type tab. At Start, buttonIndex picks the type, and the tab is disabled and
 * shaded when the user owns no listed weapon of that type. A tap is ignored while touch is locked,
 * a popup is open or a request is connecting. Otherwise it plays the button sound, asks
 * WeaponTrainingContent to show that type and swaps sprites so only this tab looks active. Weapons
 * are grouped by the first two characters of their id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WeaponTrainingTabButton : MonoBehaviour
{
    //タブ番号(武器タイプ)
    public byte buttonIndex;

    //ボタンがアクティブになったときのSprite
    public Sprite activeButton;

    //ボタンが非アクティブのときのSprite
    public Sprite notActiveButton;

    //共通オブジェクト
    private CommonObjectFind commonObjectFind;

    // Start is called before the first frame update
    void Start()
    {

        commonObjectFind = CommonObjectFind.GetCommonObjectFind();

        //武器の数が 0 の時は遷移しない
        if (WeaponListTypeChange(buttonIndex).Count == 0)
        {
            this.gameObject.GetComponent<Button>().interactable = false;
            // The shadow is set to half-transparent black so the disabled tab looks dimmed.
            this.transform.Find("Shadow").gameObject.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.5f);
        }
    }


    //武器タイプ
    private enum WeaponType : byte
    {
        /// <summary>
        /// Numbering starts at 1, so buttonIndex 1 to 6 map to these six types in order.
        /// </summary>
        HANDGUN = 1,      //拳銃
        MAGNUM,           //マグナム
        SUBMACHINEGUN,    //サブマシンガン
        ASSAULTRIFLE,     //アサルトライフル
        SNIPERRIFLE,      //スナイパーライフル
        SHOTGUN,          //ショットガン
    }


    //タブ切り替えを行い、タブの見た目を切り替えます
    public void Tapbutton()
    {

        //二重押し判定
        if (commonObjectFind.commonParameters.cantTouch || commonObjectFind.commonParameters.isDispPopup > 0 || commonObjectFind.commonParameters.isConnecting)
        {
            Debug.Log("操作制限中");
            return;
        }

        commonObjectFind.seManager.GetComponent<SeManager>().PlaySe(SoundDefine.SE_KIND.Button);

        GameObject.Find("Content").GetComponent<WeaponTrainingContent>().TapTabButton(buttonIndex);
        // Every sibling, this tab included, is reset to the inactive sprite first; the following
        // line then marks only this one active.
        foreach (Transform tmpObj in transform.parent.transform)
        {
            //このオブジェクトの画像をnotActiveButtonに変更する。
            tmpObj.GetComponent<Image>().sprite = notActiveButton;
        }

        //自身の画像だけを、activeButtonに変更する。
        this.transform.GetComponent<Image>().sprite = activeButton;

    }




    /*      武器配列変更            */
    private List<TblWeaponPossession> WeaponListTypeChange(byte typeIndex)
    {
        List<TblWeaponPossession> TypeWeaponList = new List<TblWeaponPossession>();

        List<TblWeaponPossession> AllWeaponList = CommonObjectFind.GetCommonObjectFind().commonParameters.userWeapon;

        // A buttonIndex outside 1 to 6 matches no case, so the list stays empty and Start disables
        // the tab.
        WeaponType weaponType = (WeaponType)System.Enum.ToObject(typeof(WeaponType), typeIndex);


        switch (weaponType)
        {
            case WeaponType.HANDGUN:         //拳銃
                // The id prefix selects the type; for example an id beginning "03" lands only in
                // the SUBMACHINEGUN tab.
                TypeWeaponList = AllWeaponList.Where(x => x.weaponId.StartsWith("01")).ToList();
                break;

            case WeaponType.MAGNUM:          //マグナム
                TypeWeaponList = AllWeaponList.Where(x => x.weaponId.StartsWith("02")).ToList();
                break;

            case WeaponType.SUBMACHINEGUN:          //サブマシンガン
                TypeWeaponList = AllWeaponList.Where(x => x.weaponId.StartsWith("03")).ToList();
                break;

            case WeaponType.ASSAULTRIFLE:           //アサルトライフル
                TypeWeaponList = AllWeaponList.Where(x => x.weaponId.StartsWith("04")).ToList();
                break;

            case WeaponType.SNIPERRIFLE:            //スナイパーライフル
                TypeWeaponList = AllWeaponList.Where(x => x.weaponId.StartsWith("05")).ToList();
                break;

            case WeaponType.SHOTGUN:                //ショットガン
                TypeWeaponList = AllWeaponList.Where(x => x.weaponId.StartsWith("06")).ToList();
                break;
        }


        List<MstWeapon> mstWeapons = CommonObjectFind.GetCommonObjectFind().mstData.mstWeapon;
        List<MstWeapon> findData = new List<MstWeapon>();
        // The loop walks backwards so that removing the current entry does not shift entries still
        // to be visited.
        for (int i = TypeWeaponList.Count - 1; 0 <= i; i--)
        {
            TblWeaponPossession weapon = TypeWeaponList[i];

            //新武器編集データ
            List<string> newWePossessionList = CommonFunction.GetWeaponEdit().ToList();

            findData = mstWeapons.Where(x => x.weaponId == weapon.weaponId).ToList();

            //マスタデータが存在しない場合は表示しない
            if (findData.Count == 0)
            {
                // Owned weapons with no master record are dropped.
                TypeWeaponList.Remove(weapon);
            }
            //キャラクターに固有の武器の場合は表示しない
            else if (findData[0].charaWeaponFlg == 1)
            {
                // Master records flagged charaWeaponFlg 1 are dropped, so those weapons never
                // count toward enabling the tab.
                TypeWeaponList.Remove(weapon);
            }
        }

        return TypeWeaponList;
    }

}

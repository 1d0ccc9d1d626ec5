/*
 * Drives one weapon-kind tab on the weapon edit selection screen. Start disables and shades the
 * tab when the player has no weapon of that kind that can be chosen. A tap, unless input is
 * blocked, plays a sound, tells the Content list which kind was chosen and moves the active sprite
 * onto this tab. Weapon kinds are matched by a two-digit weapon id prefix.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using System;

public class WeaponEditSelectTabButton : MonoBehaviour {

	/// <summary>
	/// Kind number from 1 to 6, matching WeaponType and the id prefix, so 3 selects ids starting
	/// with "03".
	/// </summary>
	public byte buttonIndex;

	public Sprite activeButton;
	public Sprite notActiveButton;

	private CommonObjectFind commonObjectFind;

	private enum WeaponType : byte {
		HANDGUN = 1,
		MAGNUM,
		SUBMACHINEGUN,
		ASSAULTRIFLE,
		SNIPERRIFLE,
		SHOTGUN
	}

	/// <summary>
	/// The cached lookup is set here and used by Tapbutton, so taps depend on Start having run.
	/// </summary>
	void Start () {
		commonObjectFind = CommonObjectFind.GetCommonObjectFind();
		// 該当する武器無しの場合はカテゴリタブを有効にしない
		if (WeaponListTypeChange(buttonIndex).Count == 0) {	
			gameObject.GetComponent<Button>().interactable = false;
			transform.Find("Shadow").gameObject.GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);
		}
	}

	/// <summary>
	/// Ignored while touch is locked, any popup is open or a connection is in progress.
	/// </summary>
	public void Tapbutton() {
		// 操作制限中は何もしない
		if (commonObjectFind.commonParameters.cantTouch
			|| commonObjectFind.commonParameters.isDispPopup > 0
			|| commonObjectFind.commonParameters.isConnecting) {
			Debug.Log("操作制限中");
			return;
		}

		commonObjectFind.seManager.GetComponent<SeManager>().PlaySe(SoundDefine.SE_KIND.Button);
		GameObject.Find("Content").GetComponent<WeaponEditSelectContent>().TapTabButton(buttonIndex);

		// ボタンの表示を変更
		foreach(Transform obj in transform.parent.transform) {
			// Every sibling is reset to the inactive sprite before this tab is marked active.
			obj.GetComponent<Image>().sprite = notActiveButton;
		}
		this.GetComponent<Image>().sprite = activeButton;
	}

	/// <summary>
	/// Returns owned weapons of the given kind that can be chosen; an index outside 1 to 6 matches
	/// no case and gives an empty list.
	/// </summary>
	private List<TblWeaponPossession> WeaponListTypeChange(byte typeIndex) {
		List<TblWeaponPossession> weaponList = new List<TblWeaponPossession>();
		List<TblWeaponPossession> userWeaponList = CommonObjectFind.GetCommonObjectFind().commonParameters.userWeapon;

		// ボタン番号に対応した武器種別の武器リストに絞る
		switch((WeaponType)Enum.ToObject(typeof(WeaponType), typeIndex)) {
			case WeaponType.HANDGUN:
				weaponList = userWeaponList.Where(x => x.weaponId.StartsWith("01")).ToList();
				break;
			case WeaponType.MAGNUM:
				weaponList = userWeaponList.Where(x => x.weaponId.StartsWith("02")).ToList();
				break;
			case WeaponType.SUBMACHINEGUN:
				weaponList = userWeaponList.Where(x => x.weaponId.StartsWith("03")).ToList();
				break;
			case WeaponType.ASSAULTRIFLE:
				weaponList = userWeaponList.Where(x => x.weaponId.StartsWith("04")).ToList();
				break;
			case WeaponType.SNIPERRIFLE:
				weaponList = userWeaponList.Where(x => x.weaponId.StartsWith("05")).ToList();
				break;
			case WeaponType.SHOTGUN:
				weaponList = userWeaponList.Where(x => x.weaponId.StartsWith("06")).ToList();
				break;
		}

		List<MstWeapon> mstWeaponList = CommonObjectFind.GetCommonObjectFind().mstData.mstWeapon;
		List<MstWeapon> getMstWeaponList = new List<MstWeapon>();

		// 取得している武器リストと紐づけ
		for (int i = weaponList.Count - 1; i >= 0; --i)
		{
			// The loop runs backwards so removing the current item does not shift items not yet
			// visited.
			TblWeaponPossession weapon = weaponList[i];
			List<string> weaponEditList = CommonFunction.GetWeaponEdit().ToList();
			getMstWeaponList = mstWeaponList.Where(x => x.weaponId == weapon.weaponId).ToList();
			if(getMstWeaponList.Count == 0) {
				// 取得武器の中における非対応の武器は除外
				weaponList.Remove(weapon);
			}
			else if(getMstWeaponList[0].charaWeaponFlg == 1) {
				// キャラ固有武器は除外
				weaponList.Remove(weapon);
			}
			else if (weaponEditList.Contains(weapon.weaponId)) {
				// 編成済みの武器は除外
				if (weaponEditList[MenuParameters.editDetailIndex] == weapon.weaponId) {
					// ただし編成解除用の選択欄に現在編成している武器がある場合はその例外とする
					continue;
				}
				// A weapon already placed in another slot is removed; the one in the slot being
				// edited stays so it can be cleared.
				weaponList.Remove(weapon);
			}
		}
		return weaponList;
	}
}

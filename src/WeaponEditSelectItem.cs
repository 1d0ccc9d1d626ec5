/*
 * Fills one selectable weapon row in the weapon edit screen and handles tapping it. SetParameter
 * looks up the owned weapon in the master data, shows its name, level, image, kind and cost, and
 * wires the button click. TapWeapon reads the saved formation for the slot at
 * MenuParameters.editDetailIndex. Tapping the weapon already in that slot clears the slot at once;
 * any other weapon opens a stats popup, and WeaponEditResult places it only on "OK". WeaponSet
 * saves the array under the formation chosen by the "WeaponEditIndex" preference and reloads the
 * weapon edit menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine.Events;

public class WeaponEditSelectItem : MonoBehaviour {

	/// <summary>
	/// Owned weapon this row stands for, set in SetParameter and read again when the row is tapped.
	/// </summary>
	public TblWeaponPossession weaponData;

	/// <summary>
	/// Formation slots copied in TapWeapon and read later by WeaponEditResult, so TapWeapon must
	/// run before the popup result arrives.
	/// </summary>
	private string[] weaponIdAry;
	private int weaponEditIndex;

	/// <summary>
	/// Returns the master weapon id on success, or null with no display changes when the owned
	/// weapon has no master entry; removeFlag turns the row into a remove-from-slot entry.
	/// </summary>
	public string SetParameter(TblWeaponPossession userWeapon, MstData mstData, bool removeFlag = false) {
		weaponData = userWeapon;

		// テキスト表示
		MstWeapon mstWeapon = mstData.mstWeapon.Find(
			data => data.weaponId == userWeapon.weaponId);
		if(mstWeapon == null) {
			Debug.Log("エラー：武器マスタに登録されていない武器を所持しています");
			return null;
		}
		transform.Find("WeaponNameText").GetComponent<Text>().text = mstWeapon.weaponName;
		transform.Find("WeaponLevelText").GetComponent<Text>().text = "Lv." + userWeapon.level;
		// The ex level text is written only for positive levels, so a level of 0 leaves the
		// prefab's text as it is.
		if (userWeapon.exLevel > 0) {
			transform.Find("WeaponExLevelText").GetComponent<Text>().text = "+" + userWeapon.exLevel;
		}

		// 画像表示
		Sprite weaponImage = Resources.Load<Sprite>("Weapon/" + userWeapon.weaponId);
		transform.Find("WeaponImage").GetComponent<Image>().sprite = weaponImage;

		// 武器種別を表示
		transform.Find("WeaponKind").GetComponent<Text>().text = GetWeaponKindName(mstWeapon.weaponKindId);

		// コストを表示
		MstWeapon constMstWeapon = CommonObjectFind.GetCommonObjectFind().mstData.mstWeapon.Find(
			data => data.weaponId == weaponData.weaponId);
		TblWeaponPossession constUserWeapon = CommonObjectFind.GetCommonObjectFind().GetComponent<CommonParameters>().userWeapon.Find(
			data => data.weaponId == weaponData.weaponId);
		int cost;
		float coolTime;
		// Cost is computed from the ex level, using the global owned-weapon list rather than the
		// userWeapon argument.
		CommonFunction.GetWeaponCostAndCoolTime_ByWeaponExLevel(constMstWeapon, constUserWeapon, out cost, out coolTime);
		transform.Find("WeaponCost/WeaponCostValue").GetComponent<Text>().text = cost.ToString();

		// 解除時
		if (removeFlag) {
			// In remove mode every weapon detail is hidden and only the remove label shows.
			transform.Find("WeaponRemoveText").gameObject.SetActive(true);
			transform.Find("WeaponNameText").gameObject.SetActive(false);
			transform.Find("WeaponLevelText").gameObject.SetActive(false);
			transform.Find("WeaponExLevelText").gameObject.SetActive(false);
			transform.Find("WeaponImage").gameObject.SetActive(false);
			transform.Find("WeaponKind").gameObject.SetActive(false);
			transform.Find("WeaponCost").gameObject.SetActive(false);
		}

		// ボタンイベント設定
		gameObject.name = userWeapon.weaponId;
		// The object is renamed to the weapon id before the MenuButton listener is added.
		this.GetComponent<Button>().onClick.AddListener(this.GetComponent<MenuButton>().TapButton);

		return mstWeapon.weaponId;
	}

	/// <summary>
	/// Any id other than "2" to "6", including null, falls through to "HG".
	/// </summary>
	private string GetWeaponKindName(string weaponKindId) {
		switch(weaponKindId)
		{
			case "2":
				return "M";
			case "3":
				return "SMG";
			case "4":
				return "AR";
			case "5":
				return "SR";
			case "6":
				return "SG";
			default:
				return "HG";
		}
	}

	public void TapWeapon() {
		weaponIdAry = CommonFunction.GetWeaponEdit();
		weaponEditIndex = MenuParameters.editDetailIndex;
		// A value of "-1" marks an empty slot, so tapping the weapon already in the slot clears it
		// and saves without a popup.
		if (weaponData.weaponId == weaponIdAry[weaponEditIndex]) {
			weaponIdAry[weaponEditIndex] = "-1";
			WeaponSet();
		} else {
			MstWeapon mstWeapon = CommonObjectFind.GetCommonObjectFind().mstData.mstWeapon.Find(
				data => data.weaponId == weaponData.weaponId);
			TblWeaponPossession userWeapon = CommonObjectFind.GetCommonObjectFind().GetComponent<CommonParameters>().userWeapon.Find(
				data => data.weaponId == weaponData.weaponId);

			// 編成確認ポップアップを表示（武器）
			int cost;
			float maxHp;
			float maxAttack;
			float maxReload;
			float coolTime;
			// For example, a master moveSpeed of 0.05 shows as 5.
			float moveSpeed = mstWeapon.moveSpeed * 100;
			CommonFunction.GetSoldierParameter_ByWeaponLevel(mstWeapon, userWeapon, out maxHp, out maxAttack, out maxReload);
			CommonFunction.GetWeaponCostAndCoolTime_ByWeaponExLevel(mstWeapon, userWeapon, out cost, out coolTime);
			List<MstWeaponSuicideAttack> mstWeaponSuicideAttackList = CommonObjectFind.GetCommonObjectFind().mstData.mstWeaponSuicideAttack.FindAll(
					data => data.weaponId == mstWeapon.weaponId);
			string suicideChapterText = string.Empty;
			string scenarioName = string.Empty;
			foreach (MstWeaponSuicideAttack mstWeaponSuicideAttack in mstWeaponSuicideAttackList) {
				switch (mstWeaponSuicideAttack.scenarioId) {
					case 1:
						scenarioName = "ジャックス編";
						break;
					case 2:
						scenarioName = "フレッド編";
						break;
					case 3:
						scenarioName = "完結編";
						break;
				}
				// Each matching chapter adds one line; an unmatched scenarioId reuses the previous
				// scenario name.
				suicideChapterText += scenarioName + "   第" + mstWeaponSuicideAttack.chapterId + "章\r\n";
			}
			// 自爆チャプター情報無し
			if (scenarioName == string.Empty) {
				// The text becomes "なし" only when no chapter rows were found, because scenarioName
				// is then still empty.
				suicideChapterText = "なし";
			}

			PopupArgs popupArgs = new PopupArgs();
			popupArgs.resourcePath = "Popup/Common/WeaponEdit";
			popupArgs.dicText.Add("NameText", mstWeapon.weaponName);
			popupArgs.dicText.Add("HP", Mathf.Floor(maxHp).ToString());
			popupArgs.dicText.Add("Cost", cost.ToString());
			popupArgs.dicText.Add("Attack", Mathf.Floor(maxAttack).ToString());
			popupArgs.dicText.Add("AttackCount", mstWeapon.attackCount.ToString());
			popupArgs.dicText.Add("ThroughCount", mstWeapon.throughCount.ToString());
			popupArgs.dicText.Add("BulletSpeed", mstWeapon.bulletSpeed.ToString());
			// Truncates to two decimals: 1.238 becomes 123.8, floors to 123 and shows as 1.23.
			popupArgs.dicText.Add("CoolTime", (Mathf.Floor(coolTime * 100) / 100).ToString());
			popupArgs.dicText.Add("MoveSpeed", moveSpeed.ToString());
			popupArgs.dicText.Add("Range", mstWeapon.range.ToString());
			// Inverts the interval and scales by 60; an attackInterval of 0.5 gives 2 × 60 = 120.
			popupArgs.dicText.Add("AttackInterval", Mathf.FloorToInt(1 / mstWeapon.attackInterval * 60).ToString());
			popupArgs.dicText.Add("ReloadInterval", (Mathf.Floor(maxReload * 100) / 100).ToString());
			popupArgs.dicText.Add("AttackBulletCount", mstWeapon.attackBulletCount.ToString());
			popupArgs.dicText.Add("SuicideChapterText", suicideChapterText);
			// The popup's string result is passed to WeaponEditResult.
			CommonObjectFind.GetCommonObjectFind().popupManager.DisplayPopup<string>(popupArgs, WeaponEditResult);
		}
		
	}

	/// <summary>
	/// Any result other than "OK" leaves the formation and saved data unchanged.
	/// </summary>
	public void WeaponEditResult(string result) {
		if (result == "OK") {
			weaponIdAry[weaponEditIndex] = weaponData.weaponId;
			WeaponSet();
		}
	}

	public void WeaponSet() {
		
		// 編成決定（武器）
		string weaponEditName = null;
		// Only stored values 1 to 5 map to a formation key; any other value is logged as an error.
		switch(PlayerPrefs.GetInt("WeaponEditIndex")) {
			case 1:
				weaponEditName = "WeaponEdit1";
				break;
			case 2:
				weaponEditName = "WeaponEdit2";
				break;
			case 3:
				weaponEditName = "WeaponEdit3";
				break;
			case 4:
				weaponEditName = "WeaponEdit4";
				break;
			case 5:
				weaponEditName = "WeaponEdit5";
				break;
			default:
				Debug.LogError("エラー：存在しない編成番号が選択されています");
				break;
		}
		// Slots are stored as one comma-joined string, for example a, -1 and b become "a,-1,b".
		PlayerPrefs.SetString(weaponEditName, string.Join(",", weaponIdAry));

		// Reloading the weapon edit scene rebuilds its lists from the saved formation.
		MenuObjectFind.GetMenuObjectFind().menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuWeaponEdit);
	}
}

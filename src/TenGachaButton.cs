using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Ten-draw button, the twin of GachaButton: asks for confirmation, checks diamonds, calls the
/// server and moves to the ten-draw result scene.
/// </summary>
public class TenGachaButton : SceneBase
{
	private const int NEED_DIA_NUM = 50;

	public override void StartScene()
	{
	}

	private void Start()
	{
		base.Start();
	}

	/// <summary>
	/// 「10回引く」ボタンを押すとよぶ
	/// </summary>
	public void TapTenGacha()
	{
		PopupArgs args = new PopupArgs();
		args.resourcePath = "Popup/Common/SmallYesNo";
		args.dicText.Add("Text", "ダイヤを" + NEED_DIA_NUM + "個消費して、ガチャを10回引きます。\r\nよろしいですか？");
		commonObjectFind.popupManager.DisplayPopup<string>(args, new UnityAction<string>(GachaStart));
	}

	/// <summary>
	/// Only an "OK" goes on; free and purchased diamonds count together, as in GachaButton.
	/// </summary>
	private void GachaStart(string kind)
	{
		if (kind != "OK")
		{
			return;
		}
		if (commonObjectFind.commonParameters.userData.freeDia + commonObjectFind.commonParameters.userData.purchaseDia < NEED_DIA_NUM)
		{
			CommonFunction.ErrorCheck("EC0001", null);
			return;
		}
		Roll10GachaAPIData data = new Roll10GachaAPIData();
		data.SetRequest(Roll10GachaAPIData.ARGS_GACHA_ID, "101");
		this.PostWebRequest<Roll10GachaAPIData.Response>(data, new UnityAction<Roll10GachaAPIData.Response>(CallbackRoll10Gacha));
	}

	/// <summary>
	/// ガチャを10回ひくapiのコールバック
	/// </summary>
	public void CallbackRoll10Gacha(Roll10GachaAPIData.Response res)
	{
		if (!res.result)
		{
			CommonFunction.ErrorCheck(res.errCode, null);
			return;
		}

		// As in GachaButton, the held weapons are matched before the server's list replaces them;
		// a prize already held is marked with its id, a new one with an empty string.
		for (int i = 0; i < res.gachaResult.Length; i++)
		{
			var weapon = commonObjectFind.commonParameters.userWeapon.Find(data => data.weaponId == res.gachaResult[i]);
			MenuParameters.matchWeaponIdArray[i] = weapon == null ? string.Empty : weapon.weaponId;
		}
		commonObjectFind.commonParameters.SetUserDataArrayToList(res.userData, res.userWeapon);
		MenuObjectFind.GetMenuObjectFind().menuHeaderManager.UpdateHeaderInfo();
		MenuParameters.gachaResult2 = res.gachaResult;
		MenuObjectFind.GetMenuObjectFind().menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuGachaResult);
	}
}

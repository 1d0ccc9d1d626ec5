/*
 * Runs a single gacha pull. TapOneGacha shows a yes/no popup, and GachaStart goes on only for "OK"
 * when the player has enough diamonds. Roll1Gacha posts the request for gacha id "101", and
 * CallbackRoll1Gacha stores the result in MenuParameters and switches to the result scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GachaButton : SceneBase
{
	private const int NEED_DIA_NUM = 5;

    #region Unityメソッド

    public override void StartScene()
	{
		//ガチャは呼ばないのでここではしない
	}

	private void Start()
	{
		base.Start();
	}

	#endregion

	/// <summary>
	/// 「引く」ボタンを押すとよんで、フリー・プレミアム合わせて５個ないと表示、足りてたらガチャを引く
	/// </summary>
	public void TapOneGacha()
	{
		PopupArgs args = new PopupArgs();
		args.resourcePath = "Popup/Common/SmallYesNo";
		args.dicText.Add("Text", "ダイヤを" + NEED_DIA_NUM + "個消費して、ガチャを1回引きます。\r\nよろしいですか？");
		// The popup passes the pressed button's kind string to GachaStart.
		commonObjectFind.popupManager.DisplayPopup<string>(args, new UnityAction<string>(GachaStart));
	}

    private void GachaStart(string kind)
    {
        // Any kind other than "OK" does nothing.
        if (kind == "OK")
        {
            if (IsShortage())
            {
                return;
            }
            Debug.Log("ガチャを一回引きます");
            Roll1Gacha();
        }
    }


    /// <summary>
    /// プレミアム＆フリーのダイヤの合計数が５以上ならfalseを、そうでないならtrueを返す関数
    /// </summary>
    /// <returns></returns>
    private bool IsShortage()
    {
        // Free and purchased diamonds are pooled. For example, 3 free plus 2 purchased makes 5 and
        // passes, while a total of 4 shows error EC0001 and stops the pull.
        int allDia = commonObjectFind.commonParameters.userData.freeDia + commonObjectFind.commonParameters.userData.purchaseDia;
        if (allDia < NEED_DIA_NUM)
        {
            CommonFunction.ErrorCheck("EC0001", null);
            return true;
        }
        return false;
    }


    /// <summary>
    /// ガチャを一回ひくapiを呼ぶ
    /// </summary>
    private void Roll1Gacha()
    {
        Roll1GachaAPIData data = new Roll1GachaAPIData();
        data.SetRequest("gachaId", "101");
        this.PostWebRequest<Roll1GachaAPIData.Response>(data, new UnityAction<Roll1GachaAPIData.Response>(CallbackRoll1Gacha));
    }
    /// <summary>
    /// ガチャを一回ひくapiのコールバック
    /// 1.ガチャ結果が決定したら、
    /// 2.既に同じ武器を持っているか検索、
    /// 3.ユーザーのデータの更新、
    /// 4.ダイヤ表示を更新、
    /// 5.ガチャ結果に飛ぶ
    /// 6.武器のIdをコンソールにログ出力する
    /// </summary>
    /// <param name="res"></param>
    public void CallbackRoll1Gacha(Roll1GachaAPIData.Response res)
    {
        // A failed result is reported by its server error code, and no user data or scene is
        // changed.
        if (!res.result)
        {
            CommonFunction.ErrorCheck(res.errCode, null);
            return;
        }

        Debug.Log("ガチャ抽選成功!");

        // The lookup runs on userWeapon before SetUserDataArrayToList is given res.userWeapon, so
        // a match means the weapon was owned before this pull.
        var weapon = CommonObjectFind.GetCommonObjectFind().commonParameters.userWeapon.Find(data => data.weaponId == res.gachaResult);
        if (weapon == null)
        {
            MenuParameters.matchWeaponId = string.Empty;
        }
        else
        {
            MenuParameters.matchWeaponId = weapon.weaponId;
        }
        commonObjectFind.commonParameters.SetUserDataArrayToList(
            res.userData
            , res.userWeapon
            , null
            , null
            , null
            ,null
        );
        MenuObjectFind.GetMenuObjectFind().menuHeaderManager.UpdateHeaderInfo();
        // GachaAnime reads gachaResult and matchWeaponId, so both are set before the scene change
        // starts.
        MenuParameters.gachaResult = res.gachaResult;
        MenuObjectFind.GetMenuObjectFind().menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuGachaResult);
        Debug.Log("当選武器 : " + res.gachaResult);
    }
}

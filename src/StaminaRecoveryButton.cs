/*
 * Handles a stamina recovery that costs diamonds. StaminaRecovery checks the displayed stamina and
 * the diamond total, then opens a confirmation popup. HealStamina posts the request only when OK
 * is pressed. CallbackHealStamina reports the result, replaces the user data and refreshes the
 * header and the stamina timer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class StaminaRecoveryButton : SceneBase
{
    // リクエスト
    private const int     NEED_DIA = 1;

    // Use this for initialization
    public override void StartScene () {
    }

    public void StaminaRecovery()
    {
        // Current stamina is read from the displayed text before the slash, so "80/100" gives 80;
        // int.Parse throws if that part is not a number.
        string nowStamina = GameObject.Find("StaminaValText").GetComponent<Text>().text.Split('/')[0];
        // A value of 100 or more stops here with EC0004 and shows no popup.
        if (int.Parse(nowStamina) >= 100)
        {
            CommonFunction.ErrorCheck("EC0004", null);
            return;
        }
        
        // Free and purchased diamonds count together. For example, 3 free and 2 bought give 5, so
        // the popup shows now 5 and next 4 when NEED_DIA is 1.
        int nowDia = commonObjectFind.commonParameters.userData.freeDia + commonObjectFind.commonParameters.userData.purchaseDia;
        if (nowDia < NEED_DIA)
        {
            CommonFunction.ErrorCheck("EC0001", null);
            return;
        }

        PopupArgs args = new PopupArgs();
        args.resourcePath = "Popup/Common/Stamina";
        args.dicText.Add("nowDia", "" + nowDia);
        nowDia -= NEED_DIA;
        args.dicText.Add("nextDia", "" + nowDia);

        // HealStamina receives the kind of button pressed in the popup.
        CommonObjectFind.GetCommonObjectFind().popupManager.DisplayPopup<string>(args, HealStamina);
    }

    private void HealStamina(string kind)
    {
        //「OK」ボタンを押した時のみ処理
        if (kind == "OK")
        {
            var sendValue = new HealStaminaAPIData();

            // サーバーに送信
            PostWebRequest<HealStaminaAPIData.Response>(sendValue, CallbackHealStamina);
        }
    }

    //***************************************************
    //    通信終了後に結果を表示
    //***************************************************
    public void CallbackHealStamina(HealStaminaAPIData.Response res)
    {
        Debug.Log("通信終了");
        // On failure the server's error code goes to ErrorCheck, and no local data is changed.
        if (res.result == false)
        {
            CommonFunction.ErrorCheck(res.errCode, null);
            return;
        }

        // データ取得成功

        Debug.Log("スタミナ回復成功!");
        // 正常時ポップアップを表示
        PopupArgs args = new PopupArgs();
        args.resourcePath = "Popup/Common/Small";
        args.dicText.Add("Text", "スタミナを回復しました");
        CommonObjectFind.GetCommonObjectFind().popupManager.DisplayPopup<string>(args, null);

        // ユーザーデータを保持
        // 所持ダイヤが変化する場合があるため、ユーザーデータをヘッダーに保持する
        commonObjectFind.commonParameters.userData = res.userData;
        // Header and stamina timer are refreshed after userData is replaced, so they read the new
        // values.
        MenuObjectFind.GetMenuObjectFind().menuHeaderManager.UpdateHeaderInfo();
        GameObject.Find("StaminaTimeText").GetComponent<MenuStaminaTimeText>().StaminaUpdate();
    }
}

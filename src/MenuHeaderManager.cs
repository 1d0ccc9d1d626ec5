/*
 * Keeps the menu header's figures current. Update ticks stamina recovery and the ad countdown
 * every frame. UpdateHeaderInfo, called by MenuScene at start and after an ad reward, redraws
 * diamonds and coins from the shared userData and resets the ad countdown from nextAdsSeconds. The
 * two getters pass through to those same components.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuHeaderManager : MonoBehaviour {
	
	CommonObjectFind commonObjectFind;

	MenuObjectFind menuObjectFind;

	[SerializeField] GameObject staminaTimeTextObj;

	[SerializeField] MenuAdsTimeText menuAdsTimeText;

	/*--------------------
	  ライフサイクルメソッド
	--------------------*/
	void Start () {

		//共通スクリプトオブジェクト取得と変数代入
		commonObjectFind = CommonObjectFind.GetCommonObjectFind();

		//ロビー制御スクリプトのオブジェクト取得と変数代入
		menuObjectFind = MenuObjectFind.GetMenuObjectFind();
	}//Start
	
	void Update () {
		// スタミナ回復
		staminaTimeTextObj.GetComponent<MenuStaminaTimeText>().StaminaHeal();
		//広告ボタンスクリプトの残り時間表示処理
		menuAdsTimeText.UpdateLimitTime();
	}//Update

	/** ヘッダー情報更新処理 */
	public void UpdateHeaderInfo(){

		//共通スクリプトが格納されていない場合
		if(commonObjectFind == null){
			//オブジェクト取得
			commonObjectFind
				= CommonObjectFind.GetCommonObjectFind();
			//オブジェクト取得
			menuObjectFind = MenuObjectFind.GetMenuObjectFind();
		}//if

		//ダイヤ、コイン格納用変数
		int dia;
		int exp;

		//Parametersからダイヤ取得
		dia = commonObjectFind.commonParameters.userData.purchaseDia 
			+ commonObjectFind.commonParameters.userData.freeDia;

		//Parametersからコイン取得
		exp = commonObjectFind.commonParameters.userData.coin;

		// 999999を超えている場合
		if(dia > 999999){
			//強制的に丸める
			dia = 999999;
		}//if

		// 999999を超えている場合
		if(exp > 999999){
			//強制的に丸める
			exp = 999999;
		}//if

		//ダイヤ、コインをUIにセット
		menuObjectFind.headerDiaText.text = dia.ToString("#,0");
		menuObjectFind.headerCoinText.text = exp.ToString("#,0");
		//次の時間をUIにセット
		menuAdsTimeText.SetLimitTime(commonObjectFind.commonParameters.userData.nextAdsSeconds);
	}//UpdateHeaderInfo

	/* 広告リミットの秒数を返す */
	public float GetAdsLimitSeconds(){

		return menuAdsTimeText.GetAdsLimitSeconds();

	}//GetAdsLimitSeconds

	/* スタミナ値を返すメソッド */
	public int GetStamina(){

		return staminaTimeTextObj.GetComponent<MenuStaminaTimeText>().GetStamina();

	}//GetStamina
}//MenuHeaderManagerクラス分

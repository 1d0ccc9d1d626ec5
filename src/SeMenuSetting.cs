/*
 * Toggles the SE preference between 0 and 1 from a settings button and shows OFF or ON in
 * settingText after each change.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 設定画面のSEのON/OFFボタン
/// </summary>
public class SeMenuSetting : MonoBehaviour {

	//ON/OFF表示テキスト
	public Text settingText;

	/** 初期化 */
	void Start () {
		DispSetting();
	}//Start

	/** SEのON/OFF切り替え処理 */
	public void SetSe(){

		SeManager seManager = CommonObjectFind.GetCommonObjectFind().seManager.GetComponent<SeManager>();

		//OFFならONにする（次のSEから鳴る）
		if(PlayerPrefs.GetInt(CommonDefine.PREFS_SE) == 0){
			PlayerPrefs.SetInt(CommonDefine.PREFS_SE, 1);
		}
		//ONならOFFにして、鳴っているSEを止める
		else{
			PlayerPrefs.SetInt(CommonDefine.PREFS_SE, 0);
			// Stops the shared source at once. Turning SE back on plays nothing until the next
			// PlaySe, unlike the BGM toggle, which replays its clip.
			seManager.audioSource.Stop();
		}
		DispSetting();
	}//SetSe

	/** ON/OFF表示 */
	void DispSetting(){
		settingText.text = PlayerPrefs.GetInt(CommonDefine.PREFS_SE) == 0 ? "OFF" : "ON";
	}//DispSetting
}

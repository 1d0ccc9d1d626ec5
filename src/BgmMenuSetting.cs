/*
 * Toggles the BGM preference between 0 and 1 from a settings button, then reads the preference
 * again to show OFF or ON in settingText.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 設定画面のBGMのON/OFFボタン
/// </summary>
public class BgmMenuSetting : MonoBehaviour {

	//ON/OFF表示テキスト
	public Text settingText;

	/** 初期化 */
	void Start () {
		DispSetting();
	}//Start

	/** BGMのON/OFF切り替え処理 */
	public void SetBgm(){

		BgmManager bgmManager = CommonObjectFind.GetCommonObjectFind().bgmManager.GetComponent<BgmManager>();

		//OFFならONにして、今のBGMを鳴らす
		if(PlayerPrefs.GetInt(CommonDefine.PREFS_BGM) == 0){
			PlayerPrefs.SetInt(CommonDefine.PREFS_BGM, 1);
			// Replays the clip that BgmManager kept while muted, since PlayBgm stores the clip
			// even when it skips playing.
			bgmManager.PlayBgm(bgmManager.audioSource.clip);
		}
		//ONならOFFにして、BGMを止める
		else{
			PlayerPrefs.SetInt(CommonDefine.PREFS_BGM, 0);
			bgmManager.StopBgm();
		}
		DispSetting();
	}//SetBgm

	/** ON/OFF表示 */
	void DispSetting(){
		settingText.text = PlayerPrefs.GetInt(CommonDefine.PREFS_BGM) == 0 ? "OFF" : "ON";
	}//DispSetting
}

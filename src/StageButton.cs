/*
 * Saves the tapped stage number, builds a start-stage request from it and from the scenario,
 * chapter and main-character values read back from PlayerPrefs, and has the menu scene post that
 * request with CallbackStartStage as the reply handler. A failed reply goes to the shared error
 * check and stops there. A successful reply updates the shared parameters and starts the change to
 * the scenario scene.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// ステージ選択画面のステージ決定ボタン
/// シナリオと章は前の画面のタップで保存済み、ここではステージを保存してステージを開始する
/// </summary>
public class StageButton : MonoBehaviour {

	//ステージ番号
	public int stageNumber;

	/** ステージ決定ボタンタップ処理 */
	public void TapStageButton(){

		//ステージ番号を保存
		PlayerPrefs.SetInt("LastStageNumber", stageNumber);

		//ステージ開始APIのリクエスト用データを作成
		StartStageAPIData apiData = new StartStageAPIData();
		// GetInt returns 0 for a key that was never saved, so these IDs rely on the earlier screen
		// having stored them first.
		apiData.SetRequest(StartStageAPIData.ARGS_SCENARIO_ID, PlayerPrefs.GetInt("LastScenarioNumber"));
		apiData.SetRequest(StartStageAPIData.ARGS_CHAPTER_ID, PlayerPrefs.GetInt("LastChapterNumber"));
		apiData.SetRequest(StartStageAPIData.ARGS_STAGE_ID, stageNumber);
		apiData.SetRequest(StartStageAPIData.ARGS_CHARA_ID, PlayerPrefs.GetString("LastMainCharacterId"));

		//通信はメニューのシーンに任せる
		MenuObjectFind.GetMenuObjectFind().menuScene.PostWebRequest<StartStageAPIData.Response>(apiData, new UnityAction<StartStageAPIData.Response>(CallbackStartStage));
	}//TapStageButton

	/** ステージ開始APIのコールバック */
	public void CallbackStartStage(StartStageAPIData.Response res){

		//スタミナ不足(EC0003)などはポップアップを表示
		if(!res.result){
			CommonFunction.ErrorCheck(res.errCode);
			return;
		}

		//スタミナを消費したユーザーデータを保持して、シナリオシーンへ（前の戦闘の終了フラグを下ろし、開始前の会話から）
		CommonObjectFind commonObjectFind = CommonObjectFind.GetCommonObjectFind();
		// The user data from the reply replaces the cached copy, so values changed on the server
		// are the ones kept.
		commonObjectFind.commonParameters.userData = res.userData;
		commonObjectFind.commonParameters.gameEndFlag = false;
		commonObjectFind.sceneChangeManager.StartSceneChange(CommonDefine.SCENE_NAME.Scenario);
	}//CallbackStartStage
}

/*
 * Marks the shared parameters as a tutorial run and only then starts the change to the game scene.
 */
using UnityEngine;

/// <summary>
/// ステージボタンの親（チュートリアルをもう一度遊ぶ）
/// </summary>
public class StageButtonParent : MonoBehaviour {

	/** チュートリアルプレイ処理 */
	public void PlayTutorial(){

		CommonObjectFind commonObjectFind = CommonObjectFind.GetCommonObjectFind();

		//チュートリアルのバトルとしてゲームシーンへ
		commonObjectFind.commonParameters.isTutorialTarget = true;
		commonObjectFind.sceneChangeManager.StartSceneChange(CommonDefine.SCENE_NAME.Game);
	}//PlayTutorial
}

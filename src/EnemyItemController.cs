using UnityEngine;

/// <summary>
/// エネミー一覧画面の項目
/// </summary>
public class EnemyItemController : MonoBehaviour {

	//この項目のエネミー図鑑ID
	public string enemyPictureBookId;

	/** エネミー図鑑IDを詳細画面に渡す */
	public void SelectEnemyPictureBookId(){
		// The detail screen reads this static in its Start, so it must be set before that scene
		// starts.
		MenuParameters.selectEnemyPictureBookId = enemyPictureBookId;
	}//SelectEnemyPictureBookId
}

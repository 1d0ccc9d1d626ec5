/*
 * Copies its ID into the static MenuParameters field, where PictureBookDetailController's Start
 * reads it when the detail screen opens.
 */
using UnityEngine;

/// <summary>
/// キャラクター一覧画面の項目
/// </summary>
public class CharaItemController : MonoBehaviour {

	//この項目のキャラクター図鑑ID
	public string charaPictureBookId;

	/** キャラクター図鑑IDを詳細画面に渡す */
	public void SelectCharaPictureBookId(){
		MenuParameters.selectCharaPictureBookId = charaPictureBookId;
	}//SelectCharaPictureBookId
}

using UnityEngine;

/// <summary>
/// ウェポン一覧画面の項目
/// </summary>
public class WeaponItemController : MonoBehaviour {

	//この項目のウェポン図鑑ID
	public string weaponPictureBookId;

	/** ウェポン図鑑IDを詳細画面に渡す */
	public void SelectWeaponPictureBookId(){
		// The value is kept in a static field and stays there until another item overwrites it.
		MenuParameters.selectWeaponPictureBookId = weaponPictureBookId;
	}//SelectWeaponPictureBookId
}

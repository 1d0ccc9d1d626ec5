/*
 * Fills a gallery detail screen from the picture-book ID that a list item stored in
 * MenuParameters. detailScene chooses which master table supplies the name and which Resources
 * path holds the image.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 図鑑詳細画面（キャラ・ウェポン・エネミー）
/// </summary>
public class PictureBookDetailController : MonoBehaviour {

	//この詳細画面のシーン
	public MenuDefine.MENU_SCENE_NAME detailScene;

	//名前（エネミーは図鑑データがないため画像のみ）と画像の表示先
	public Text nameText;
	public Image pictureImage;

	/** 一覧画面で選んだ図鑑IDの名前と画像を表示 */
	void Start(){
		MstData mstData = CommonObjectFind.GetCommonObjectFind().mstData;
		// A detailScene other than these three cases leaves both fields as they were laid out.
		switch(detailScene){
		case MenuDefine.MENU_SCENE_NAME.MenuCharacterGalleryDetail:
			// If the ID has no row, Find returns null and reading characterName throws before the
			// sprite is set.
			nameText.text = mstData.mstCharaPictureBook.Find(data => data.characterId == MenuParameters.selectCharaPictureBookId).characterName;
			// This is the same path and "a" suffix that MainCharacterTap uses, so both screens
			// load the same stand image for a characterId.
			pictureImage.sprite = Resources.Load<Sprite>(GameDefine.PATH_TO_CHARACTER_STAND + MenuParameters.selectCharaPictureBookId + "a");
			break;
		case MenuDefine.MENU_SCENE_NAME.MenuWeaponGalleryDetail:
			nameText.text = mstData.mstWeaponPictureBook.Find(data => data.weaponId == MenuParameters.selectWeaponPictureBookId).weaponName;
			pictureImage.sprite = Resources.Load<Sprite>(CommonDefine.WEAPON_PATH + MenuParameters.selectWeaponPictureBookId);
			break;
		case MenuDefine.MENU_SCENE_NAME.MenuEnemyGalleryDetail:
			// Only the sprite is set here; nameText keeps its laid-out text.
			pictureImage.sprite = Resources.Load<Sprite>("PictureBook/Enemy/" + MenuParameters.selectEnemyPictureBookId);
			break;
		}//switch
	}//Start
}

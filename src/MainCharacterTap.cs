using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メインキャラクター選択ボタン
/// </summary>
public class MainCharacterTap : MonoBehaviour {

	//このボタンのキャラクターID
	public string characterId;

	//メインキャラクター表示画像
	public Image mainCharacterImage;

	/** メインキャラクター選択処理 */
	public void TapMainCharacter(){

		//メインキャラクターを保存
		PlayerPrefs.SetString(CommonDefine.PREFS_LAST_MAIN_CHARACTER_ID, characterId);

		//選んだキャラクターの立ち絵を表示
		mainCharacterImage.sprite = Resources.Load(GameDefine.PATH_TO_CHARACTER_STAND + characterId + "a", typeof(Sprite)) as Sprite;
	}//TapMainCharacter
}

/*
 * Holds the menu's fixed names. These are the screen list whose member names double as scene
 * names, the hierarchy paths used for name lookups, and the scene-change fade time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/** 遷移先のシーン名 */
public class MenuDefine : MonoBehaviour {
		//遷移先リスト
	public enum MENU_SCENE_NAME{

		/// <summary>
		/// MenuScene passes each member's ToString to SceneManager.LoadScene, so a member's name
		/// must match a scene in the build exactly; renaming one breaks loading that screen.
		/// </summary>
		MenuHome,
		MenuMainCharacterSet,
		MenuStageSelect,
		MenuChapterSelect,
		MenuScenarioSelect,
		MenuCharacterSelect,
		MenuWeapon,
		MenuWeaponEdit,
		MenuWeaponEditSelect,
		MenuWeaponTraining,
		MenuCharacterTraining,
		MenuGacha,
		MenuGachaResult, //10回ガチャ
		MenuGachaResult2,//個数限定
		MenuShop,
		MenuDiaBuy,
		MenuExpBuy,
		MenuOther,
		MenuCredit,
        MenuSetting,
        MenuGallery,
        MenuCharacterGalleryList,
        MenuCharacterGalleryDetail,
        MenuEnemyGalleryList,
        MenuEnemyGalleryDetail,
        MenuWeaponGalleryList,
        MenuWeaponGalleryDetail,
		MenuMail,
		MenuVariousNotation,
		MenuLicense,
		MenuTermsOfService,
		MenuPrivacyPolicy,
		MenuLawsAndOrdinances,
		MenuWeaponBuy,
		None
	}

	//オブジェクトの階層
	public const string MENU_OBJ_SCENE_OBJECTS = "MenuSceneObjects";
	public const string MENU_OBJ_HEADER = "MenuHeader";
	/// <summary>
	/// Paths containing a slash are searched below the header object with Transform.Find in
	/// MenuObjectFind.
	/// </summary>
	public const string MENU_OBJ_HEADER_STAMINA = "StaminaText/StaminaTimeText";
	public const string MENU_OBJ_HEADER_DIA = "DiaImage/DiaText";
	public const string MENU_OBJ_HEADER_COIN = "CoinImage/CoinText";
	public const string MENU_OBJ_HEADER_STAMINA_TIME = "StaminaText";
	public const string MENU_OBJ_SCENE_TITLE = "MenuTitle/MenuTitle";

	

	//シーン切り替え時の画面暗転にかかる時間
	public const float MENU_CHANGE_SCENE_TIME = 0.3f;


}

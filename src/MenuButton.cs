/*
 * Routes a tap on a menu button to an action chosen by the kind set on the button in the
 * Inspector. TapButton first drops the tap while the shared common parameters say touch is
 * blocked, a popup is open or a request is in flight. Otherwise most kinds play the button sound
 * and then either ask MenuScene for a screen change or hand the tap to another component on the
 * same GameObject. Some kinds first write numberParam or stringParameter into PlayerPrefs or
 * static MenuParameters fields before the screen change. Start looks up the shared references, so
 * TapButton relies on Start having run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class MenuButton : MonoBehaviour {


	/** ボタンの種類 */
	public enum MENU_BUTTON_KIND{

		//フッター
		FOOTER_HOME,
		/// <summary>
		/// Unity saves the kind chosen on each button as the member's integer position, so new
		/// kinds belong at the end of this enum; inserting one above an existing member would
		/// silently shift the action of every button already set to a later kind.
		/// </summary>
		FOOTER_WEAPON,
		FOOTER_CHARACTER,
		FOOTER_GACHA,
		FOOTER_SHOP,
		FOOTER_OTHER,
		HEADER_SHOP,
		
		//ホーム画面
		HOME_STAGE_SELECT,

		//装備画面
		WEAPON_EDIT,
		WEAPON_EDIT_SELECT,
		WEAPON_REINFORCE,
		WEAPON_REINFORCE_SELECT,
		WEAPON_EDIT_SELECT_DECISION,
		
		//ショップ画面
		SHOP_EXP_BUY,

		//編成画面
		HOME_CHARACTER_SELECT,

		//ステージ選択画面
		HOME_SELECT_CHAPTER,
		HOME_SELECT_CHAPTER_DECISION,

        //設定画面
        OTHERS_SETTING,

        //クレジット一覧画面
        OTHERS_CREDIT,

        //設定画面
        SETTING_BGM,
        SETTING_SE,

		// プレイヤー編成画面
		HOME_MAIN_CHARACTER_SET,

		//戻るボタン
		MENU_TITLE_BACK,

		//シナリオ選択画面
		HOME_SELECT_SCENARIO,
		HOME_SELECT_SCENARIO_DECISION,

		//ダイヤのショップ画面
		SHOP_DIA_BUY,

		//スタミナ回復ボタン
		SHOP_STAMINA_RECOVERY,

		//図鑑画面
		OTHERS_GALLERY,

		//キャラクター一覧画面
		OTHERS_CHARACTER_GALLERY_LIST,
		OTHERS_CHARACTER_GALLERY_DETAIL,

		//ウエポン一覧画面
		OTHERS_WEAPON_GALLERY_LIST,
		OTHERS_WEAPON_GALLERY_DETAIL,

		//ダイヤ復元ボタン
		SHOP_DIA_RESTORE,

		//エネミー一覧画面
		OTHERS_ENEMY_GALLERY_LIST,
		OTHERS_ENEMY_GALLERY_DETAIL,

		//メール画面
		OTHERS_MAIL,

		//広告視聴ボタン
		SHOP_ADS, 

		//ステージ詳細凡例ボタン
		HOME_SELECT_STAGE_DECISION,

        //キャラクター育成画面
        CHARACTER_TRAINING_ITEM,

		//ガチャ-1回
		GACHA_ONE_ROLL,

		//ガチャ-10回
		GACHA_TEN_ROLL,
	
		//メイン
		HOME_MAIN_CHARACTER_SELECT,
	
		//ガチャ-リスト表示
		GACHA_LIST_TRUE,

		//メールフォーム
		OTHERS_OPEN_MAIL_FORM,

		//チュートリアルプレイ
		OTHERS_TUTORIAL_PLAY,

		//MaioによるByBy広告
		SHOP_MAIO,

		//アプリケーション内で使用している名称、表示の一覧
		OTHERS_VARIOUSNOTATION,

		//ライセンス
		OTHERS_LICENSE,

		//利用規約
		OTHERS_TERMSOFSERVICE,

		//プライバシーポリシー
		OTHERS_POLICY,

		//法律と規制 
		OTHERS_LAWSANDORDINANCES,

		//武器覚醒の一覧画面
		SHOP_WEAPON_BUY
	}//ボタンの種類

	
	//ボタンの種類格納変数
	public MENU_BUTTON_KIND menuButtonKind;

	//数値格納用変数
	public int numberParam;
	
	//文字列格納用変数
	public string stringParameter = string.Empty;


	/** 制御用スクリプトオブジェクト */
	public MenuObjectFind menuObjectFind;

	/** 共通オブジェクトスクリプト取得 */
	CommonObjectFind commonObjectFind;

	/** SE再生用 */
	SeManager seManager;

	/** 初期化 */
	void Start () {

		//制御用スクリプトオブジェクト取得と変数代入
		menuObjectFind = MenuObjectFind.GetMenuObjectFind();

		//共通オブジェクトスクリプト取得と変数代入
		commonObjectFind = CommonObjectFind.GetCommonObjectFind();

		//SEマネージャオブジェクトのSEマネージャコンポーネントを取得
		seManager = commonObjectFind.seManager.GetComponent<SeManager>();
	}//Start

	/** ボタンタップ処理 */
	public void TapButton(){

		//タップ操作無効 or ポップアップ表示中 or 通信中の場合
		if(commonObjectFind.commonParameters.cantTouch || 
		   commonObjectFind.commonParameters.isDispPopup > 0 ||
		   commonObjectFind.commonParameters.isConnecting == true){
			
			//操作無効
			Debug.Log("操作無効");
			// cantTouch is raised by MenuScene for the whole of a screen change, so taps during
			// the fade are dropped; isDispPopup is a count, and any value above zero blocks.
			return;
		}//if

		//引数のボタン種類に応じて処理
		switch(menuButtonKind){

			//フッターホームボタンタップ時
		case MENU_BUTTON_KIND.FOOTER_HOME:
			// Every screen-change case goes through StartChangeMenuScene, which ignores a request
			// for the screen already shown, so tapping the footer button of the current screen
			// only plays the sound.
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuHome);
			break;

			//フッター武器編成ボタンタップ時
		case MENU_BUTTON_KIND.FOOTER_WEAPON:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuWeapon);
			break;

			//装備変更ボタンタップ時
		case MENU_BUTTON_KIND.WEAPON_EDIT:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuWeaponEdit);
			break;

			//装備上下ボタンタップ時
		case MENU_BUTTON_KIND.WEAPON_EDIT_SELECT:
			//装備ロック状態でない場合
			if(this.transform.GetComponent<WeaponEditItem>().lockFlag == false){
				// A locked slot does nothing, not even the sound. The index is copied into a
				// static field because static fields keep their values across the unload of the
				// current menu scene that MenuScene performs.
				seManager.PlaySe(SoundDefine.SE_KIND.Button);
				MenuParameters.editDetailIndex = this.transform.GetComponent<WeaponEditItem>().editDetailIndex;
				menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuWeaponEditSelect);
			}
			break;

			//装備決定ボタンタップ時
		case MENU_BUTTON_KIND.WEAPON_EDIT_SELECT_DECISION:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			this.transform.GetComponent<WeaponEditSelectItem>().TapWeapon();
			break;

			//武器強化ボタンタップ時
		case MENU_BUTTON_KIND.WEAPON_REINFORCE:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuWeaponTraining);
			break;

			//武器強化選択ボタンタップ時
		case MENU_BUTTON_KIND.WEAPON_REINFORCE_SELECT:
			// This assumes the item sits exactly three levels below the GameObject holding
			// WeaponTrainingScrollView; any change to that nesting breaks the lookup. The weapon
			// id comes from the WeaponTrainingItem on this same object.
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			//3階層上のWeaponTrainingScrollViewを取得し、
			//強化確認処理を呼び出す
			this.transform.parent.parent.parent.GetComponent<WeaponTrainingScrollView>().ReinforceWeaponConfirmation(
			this.GetComponent<WeaponTrainingItem>().weaponData.weaponId);
			break;

			//フッターキャラクターボタンタップ時
		case MENU_BUTTON_KIND.FOOTER_CHARACTER:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuCharacterSelect);
			break;

			//キャラクター選択ボタンタップ時
		case MENU_BUTTON_KIND.HOME_CHARACTER_SELECT:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			// stringParameter is set per button in the Inspector and defaults to an empty string,
			// so a button left unset passes an empty character id.
			MenuParameters.selectedTraningCharaId = stringParameter;
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuCharacterTraining);
			break;

			//フッターガチャボタンタップ時
		case MENU_BUTTON_KIND.FOOTER_GACHA:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuGacha);
			break;

			//1回回すボタンタップ時
		case MENU_BUTTON_KIND.GACHA_ONE_ROLL:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			// The one-roll and ten-roll buttons use separate components, GachaButton and
			// TenGachaButton, and each must be on the same GameObject as this MenuButton.
			this.GetComponent<GachaButton>().TapOneGacha();
			break;

			//10回回すボタンタップ時
		case MENU_BUTTON_KIND.GACHA_TEN_ROLL:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			this.GetComponent<TenGachaButton>().TapTenGacha();
			break;

			//枠外タップボタンタップ時
		case MENU_BUTTON_KIND.GACHA_LIST_TRUE:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			this.gameObject.GetComponent<GachaList>().ActiveTrue();
			break;

			//フッターショップボタンタップ時
		case MENU_BUTTON_KIND.FOOTER_SHOP:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuShop);
			break;

			//ダイヤ購入ボタンタップ時
		case MENU_BUTTON_KIND.SHOP_DIA_BUY:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuDiaBuy);
			break;

			//経験値購入ボタンタップ時
		case MENU_BUTTON_KIND.SHOP_EXP_BUY:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuExpBuy);
			break;

			//武器ショップボタンタップ時
			case MENU_BUTTON_KIND.SHOP_WEAPON_BUY:
				seManager.PlaySe(SoundDefine.SE_KIND.Button);
				menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuWeaponBuy);
				break;


			//スタミナ回復ボタンタップ時
		case MENU_BUTTON_KIND.SHOP_STAMINA_RECOVERY:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			// No screen change happens here; StaminaRecoveryButton on this object does the whole
			// recovery.
			this.gameObject.GetComponent<StaminaRecoveryButton>().StaminaRecovery();
			break;

			//フッターその他ボタンタップ時
		case MENU_BUTTON_KIND.FOOTER_OTHER:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuOther);
			break;

			//ホーム画面プレイボタンタップ時
		case MENU_BUTTON_KIND.HOME_STAGE_SELECT:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuStageSelect);
			break;
			
			//ステージ選択画面章選択ボタンタップ時
		case MENU_BUTTON_KIND.HOME_SELECT_CHAPTER:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuChapterSelect);
			break;

			//章選択画面決定ボタンタップ時
			//PlayerPrefs維持のため、キーの名前は旧チャプターナンバーのまま
		case MENU_BUTTON_KIND.HOME_SELECT_CHAPTER_DECISION:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			// numberParam holds the chapter set on the button. Picking a chapter always restarts
			// at stage 1: tapping chapter 3 stores LastChapterNumber 3 and LastStageNumber 1, then
			// returns to stage select.
			PlayerPrefs.SetInt("LastChapterNumber", numberParam);
			PlayerPrefs.SetInt("LastStageNumber", 1);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuStageSelect);
			break;


			//シナリオ選択ボタンタップ時
		case MENU_BUTTON_KIND.HOME_SELECT_SCENARIO:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuScenarioSelect);
			break;

			//シナリオ決定ボタンタップ時
		case MENU_BUTTON_KIND.HOME_SELECT_SCENARIO_DECISION:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			// Only a different scenario resets progress. With LastScenarioNumber 2 saved, tapping
			// scenario 3 stores 3, chapter 1 and stage 1, while tapping 2 again keeps the saved
			// chapter and stage. GetInt gives 0 for a key never saved, so a first tap with
			// numberParam 0 changes nothing.
			if (numberParam != PlayerPrefs.GetInt("LastScenarioNumber"))
			{
				PlayerPrefs.SetInt("LastScenarioNumber", numberParam);
				PlayerPrefs.SetInt("LastChapterNumber", 1);
				PlayerPrefs.SetInt("LastStageNumber", 1);
			}
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuStageSelect);
			break;

			//ステージ選択画面ステージ決定ボタンタップ時
		case MENU_BUTTON_KIND.HOME_SELECT_STAGE_DECISION:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			// StageButton handles the chosen stage itself; this case starts no screen change.
			StageButton stageButton = this.gameObject.GetComponent<StageButton>();
			stageButton.TapStageButton();
			break;

					//設定ボタンタップ時
		case MENU_BUTTON_KIND.OTHERS_SETTING:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuSetting);
			break;

			//BGMボタンタップ時
		case MENU_BUTTON_KIND.SETTING_BGM:
			// The BGM and SE setting buttons play no button sound in this switch; the setting
			// component on the same object does all the work.
			BgmMenuSetting bgmMenu = this.gameObject.GetComponent<BgmMenuSetting>();
			bgmMenu.SetBgm();
			break;

			//SEボタンタップ時
		case MENU_BUTTON_KIND.SETTING_SE:
			SeMenuSetting seMenu = this.gameObject.GetComponent<SeMenuSetting>();
			seMenu.SetSe();
			break;

		// クレジットボタンタップ時
        case MENU_BUTTON_KIND.OTHERS_CREDIT:
            seManager.PlaySe(SoundDefine.SE_KIND.Button);
            menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuCredit);
            break;

			// メインキャラクター編成ボタンタップ時
			case MENU_BUTTON_KIND.HOME_MAIN_CHARACTER_SET:
            seManager.PlaySe(SoundDefine.SE_KIND.Button);
            menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuMainCharacterSet);
            break;

			// メインキャラクター選択ボタンタップ時
		case MENU_BUTTON_KIND.HOME_MAIN_CHARACTER_SELECT:
            seManager.PlaySe(SoundDefine.SE_KIND.Button);
			this.GetComponent<MainCharacterTap>().TapMainCharacter();
			break;

		// メニュータイトル戻るボタンタップ時
		case MENU_BUTTON_KIND.MENU_TITLE_BACK:
            seManager.PlaySe(SoundDefine.SE_KIND.Button);
			// The back button is not a fixed destination, so the title manager decides where it
			// leads.
			menuObjectFind.menuSceneTitleManager.TapBackButton();
			break;

		// ギャラリーボタンタップ時
		case MENU_BUTTON_KIND.OTHERS_GALLERY:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuGallery);
			break;

		// キャラクター一覧画面ボタンタップ時
		case MENU_BUTTON_KIND.OTHERS_CHARACTER_GALLERY_LIST:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuCharacterGalleryList);
			break;

		// キャラクター図鑑ID取得ボタンタップ時
		case MENU_BUTTON_KIND.OTHERS_CHARACTER_GALLERY_DETAIL:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			//キャラクター図鑑IDを代入
			CharaItemController charaItemController = this.gameObject.GetComponent<CharaItemController>();
			// The id is picked before StartChangeMenuScene is called. The new scene is only loaded
			// after the exit animation has been awaited, so anything the controller stores is in
			// place before the detail scene appears. The weapon and enemy detail cases below
			// follow the same order.
			charaItemController.SelectCharaPictureBookId();
			//キャラクター詳細画面に遷移
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuCharacterGalleryDetail);
			break;
			
		// ウェポン一覧画面ボタンタップ時
		case MENU_BUTTON_KIND.OTHERS_WEAPON_GALLERY_LIST:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuWeaponGalleryList);
			break;

		// ウェポン図鑑ID取得ボタンタップ時
		case MENU_BUTTON_KIND.OTHERS_WEAPON_GALLERY_DETAIL:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			//ウェポン図鑑IDを代入
			WeaponItemController weaponItemController = this.gameObject.GetComponent<WeaponItemController>();
			weaponItemController.SelectWeaponPictureBookId();
			//ウェポン詳細画面に遷移
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuWeaponGalleryDetail);
			break;

		// ダイヤ復元ボタンタップ時
		case MENU_BUTTON_KIND.SHOP_DIA_RESTORE:
			// Restore plays no button sound here and passes the tap straight to RestoreButton.
			RestoreButton restoreButton = this.gameObject.GetComponent<RestoreButton>();
			restoreButton.TapRestoreButton();
			break;

		// エネミー一覧ボタンタップ時
		case MENU_BUTTON_KIND.OTHERS_ENEMY_GALLERY_LIST:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuEnemyGalleryList);
			break;

		// エネミー図鑑ID取得ボタンタップ時
		case MENU_BUTTON_KIND.OTHERS_ENEMY_GALLERY_DETAIL:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			//エネミー図鑑IDを代入
			EnemyItemController enemyItemController = this.gameObject.GetComponent<EnemyItemController>();
			enemyItemController.SelectEnemyPictureBookId();
			//エネミー詳細画面に遷移
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuEnemyGalleryDetail);
			break;
	
		// メールボタンタップ時
		case MENU_BUTTON_KIND.OTHERS_MAIL:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuMail);
			break;

		// メールフォームボタンタップ時
		case MENU_BUTTON_KIND.OTHERS_OPEN_MAIL_FORM:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			this.gameObject.GetComponent<SendMailForm>().MailForm();
			break;

        //MaioによるBBAを開く
		case MENU_BUTTON_KIND.SHOP_MAIO:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
            // The ad component is AdsManager on the common object. A finished ad asks the server for
            // the reward, whose callback restarts the header's cool-down clock.
            commonObjectFind.adsManager.AdsStart(() => commonObjectFind.adsManager.PostWebRequest<WatchAdsAPIData.Response>(new WatchAdsAPIData(), CallbackWatchAds), FailedAds);
			break;

		// キャラクター育成のボタンタップ時
		case MENU_BUTTON_KIND.CHARACTER_TRAINING_ITEM:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			CharacterTrainingItem characterTrainingItem = this.gameObject.GetComponent<CharacterTrainingItem>();
			// The training item on this object handles the tap; no screen change is started here.
			characterTrainingItem.TapButton();
			break;

		// チュートリアルプレイのボタンタップ時
		case MENU_BUTTON_KIND.OTHERS_TUTORIAL_PLAY:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			// The tutorial starts through StageButtonParent on this object rather than through a
			// menu scene change.
			this.gameObject.GetComponent<StageButtonParent>().PlayTutorial();
			break;
		// 用語一覧画面ボタンタップ時
		case MENU_BUTTON_KIND.OTHERS_VARIOUSNOTATION:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuVariousNotation);
			break;
		// ライセンスボタンタップ時
		case MENU_BUTTON_KIND.OTHERS_LICENSE:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			// Application.OpenURL hands the page to the device's browser, so the menu stays on the
			// current screen. The privacy policy and the laws page below work the same way.
			Application.OpenURL("http://game.example/express.html");
			break;

		//利用規約ボタンタップ時
		case MENU_BUTTON_KIND.OTHERS_TERMSOFSERVICE:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			// Unlike the license, policy and laws buttons, the terms of service are shown in a
			// menu scene inside the app.
			menuObjectFind.menuScene.StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME.MenuTermsOfService);
			break;
		//プライバシーポリシーボタンタップ時
		case MENU_BUTTON_KIND.OTHERS_POLICY:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			Application.OpenURL("http://game.example/privacypolicy.html");
			break;
		//法律と規制ボタンタップ時
		case MENU_BUTTON_KIND.OTHERS_LAWSANDORDINANCES:
			seManager.PlaySe(SoundDefine.SE_KIND.Button);
			Application.OpenURL("http://game.example/lawsandordinances.html");
			break;


			}//switch分
	}//TapButton

	/** 広告視聴報酬のコールバック：ユーザーデータとヘッダー（広告の残り時間）を更新 */
	void CallbackWatchAds(WatchAdsAPIData.Response res){
		// On a failed result the error code goes to CommonFunction.ErrorCheck, and userData and
		// the header are left untouched.
		if(!res.result){
			CommonFunction.ErrorCheck(res.errCode);
			return;
		}
		// userData is replaced as a whole before the header refresh, because UpdateHeaderInfo
		// reads both the balances and nextAdsSeconds from it.
		commonObjectFind.commonParameters.userData = res.userData;
		menuObjectFind.menuHeaderManager.UpdateHeaderInfo();
	}

	/** 広告が表示できなかった時 */
	void FailedAds(){
		PopupArgs args = new PopupArgs();
		args.resourcePath = PopupDefine.POPUP_PATH_NORMAL_SMALL;
		// Shows a small popup saying the video is not ready yet and asking the player to wait and
		// try again later.
		args.dicText.Add("Text", "動画の準備ができていません。" + System.Environment.NewLine + "しばらく待ってから再度実行をしてください。");
		commonObjectFind.popupManager.DisplayPopup<string>(args, null);
	}

}

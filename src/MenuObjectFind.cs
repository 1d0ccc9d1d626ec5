/*
 * Holds the menu's shared references on the GameObject named SceneObject, which other menu scripts
 * reach through the static GetMenuObjectFind, a fresh name search on every call. Start fills in
 * the header texts from paths below the header object, then the parameter, scene and title
 * scripts, all by name lookup. Each step logs and returns at the first missing piece. Scripts that
 * read these public fields from their own Start depend on this Start having run first, or on
 * values set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuObjectFind : MonoBehaviour {

	/** ロビー画面のパラメータ */
	public MenuParameters menuParameters;

	/** ロビー画面の画面遷移スクリプトオブジェクト */
	public MenuScene menuScene;


	/* ヘッダー */
	public MenuHeaderManager menuHeaderManager;

	/* ダイヤ表示テキスト */
	public Text headerDiaText;

	/* コイン表示テキスト */
	public Text headerCoinText;

	/* スタミナ表示テキスト */
	public Text headerStaminaText;

	/* スタミナ回復時間表示テキスト */
	public Text headerStaminaTimeText;


	/* フッター */
	public MenuFooterManager menuFooterManager;

	/* メニュー画面タイトル表示画面のマネージャスクリプト */
	public MenuSceneTitleManager menuSceneTitleManager;

	/*---------------------------
	  ライフサイクルメソッド 
	---------------------------*/
	void Start(){

		//オブジェクト取得メソッド呼び出し
		GetObjects();
	}

	//ロビーオブジェクト管理スクリプトオブジェクト取得
	public static MenuObjectFind GetMenuObjectFind(){

		//SceneObjectを探索してスクリプトを取得する
		return	GameObject.Find("SceneObject").GetComponent<MenuObjectFind>();

	}//GetMenuObjectFind

	//オブジェクト取得メソッド
	void GetObjects(){

		// ヘッダーオブジェクトの取得メソッド
		GetHeaderObjects();

		//スクリプトオブジェクト取得メソッド
		GetScriptObjects();

	}//GetObjects()

	//ヘッダーオブジェクトの取得メソッド
	void GetHeaderObjects(){ 

		//LobbyHeaderObj取得
		GameObject lobbyHeaderObj = GameObject.Find(MenuDefine.MENU_OBJ_HEADER);

		//取得できていない場合
		if(lobbyHeaderObj == null){

			//失敗ログ
			Debug.Log("HeaderObjectの取得に失敗しました!");

			//メソッド終了
			return;

		}//if

		//MenuHeaderManagerスクリプトオブジェクが格納されているゲームオブジェクを取得
		menuHeaderManager = lobbyHeaderObj.GetComponent<MenuHeaderManager>();

		//スタミナのテキストを取得し、変数に格納する
		Transform staminaObj = lobbyHeaderObj.transform.Find(MenuDefine.MENU_OBJ_HEADER_STAMINA);
		// Each failed lookup returns at once, so every field assigned later in this method keeps
		// its earlier value. A missing stamina object, for example, also leaves the diamond and
		// coin texts unset.
		if(staminaObj == null){
			Debug.Log("StaminaTextの取得に失敗しました!");
			return;
		}//if
		headerStaminaText = staminaObj.GetComponent<Text>();


		// スタミナ回復時間
		Transform staminaHealObj = lobbyHeaderObj.transform.Find(MenuDefine.MENU_OBJ_HEADER_STAMINA_TIME);
		if(staminaHealObj == null){
			Debug.Log("StaminaHealTextの取得に失敗しました!");
			return;
		}//if
		headerStaminaTimeText = staminaHealObj.GetComponent<Text>();

		//ダイヤのテキストを取得し、変数に格納する
		Transform diaObj = lobbyHeaderObj.transform.Find(MenuDefine.MENU_OBJ_HEADER_DIA);
		if(diaObj == null){
			Debug.Log("DiaTextの取得に失敗しました!");
			return;
		}//if
		headerDiaText = diaObj.GetComponent<Text>();


		//コインのテキストを取得し、変数に格納する
		Transform coinObj = lobbyHeaderObj.transform.Find(MenuDefine.MENU_OBJ_HEADER_COIN);
		if(coinObj == null){
			Debug.Log("EXPTextの取得に失敗しました!");
			return;
		}//if
		headerCoinText = coinObj.GetComponent<Text>();
	}//GetHeaderObjects()

	//スクリプトオブジェクトの取得メソッド
	void GetScriptObjects(){

		//MenuParametersのスクリプトオブジェクトを、gameObjectから取得
		menuParameters 
			= gameObject.GetComponent<MenuParameters>();

		//MenuParametersがnullの場合
		if(menuParameters == null){

			//失敗ログ
			Debug.Log("MenuParametersの取得に失敗しました!");

			//メソッド終了
			return;

		}

		//MenuSceneのスクリプトオブジェクトを、gameObjectから取得
		menuScene = gameObject.GetComponent<MenuScene>();

		//MenuSceneがnullの場合
		if(menuScene == null){

			//失敗ログ
			Debug.Log("MenuSceneの取得に失敗しました!");

			//メソッド終了
			return;

		}//if

		// GameObject.Find with a slash-separated path walks the hierarchy from a root named
		// MenuTitle, and it only finds active objects, so the title must be active when this Start
		// runs.
		GameObject menuTitle =  GameObject.Find(MenuDefine.MENU_OBJ_SCENE_TITLE);

		//MenuTitleがnullの場合
		if(menuTitle == null){

			//失敗ログ
			Debug.Log("MenuTitleの取得に失敗しました!");

			//メソッド終了
			return;

		}//if

		//MenuTitleのスクリプトオブジェクトを、gameObjectから取得
		menuSceneTitleManager = menuTitle.GetComponent<MenuSceneTitleManager>();

		//MenuTitleがnullの場合
		if(menuSceneTitleManager == null){

			//失敗ログ
			Debug.Log("MenuTitleの取得に失敗しました!");

			//メソッド終了
			return;

		}//if

	}//GetScriptObjects()
}//MenuObjectFindクラス分

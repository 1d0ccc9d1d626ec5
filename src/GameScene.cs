/*
 * Runs one battle stage. Start loads resources, builds the weapon buttons and requests a banner
 * ad, and then the GameStart coroutine spawns the main character, plays the intro animation and
 * sets state to StateStart. Update refills cost, charges the special gauge and redraws HP bars
 * only in StateStart. Enemy-spawning coroutines poll the shared state field every frame, so pause,
 * game over and clear work by changing state and by broadcasting matching states to every
 * character, enemy and bullet found by tag. Weapon buttons call UpdateSoldier to summon or level
 * up soldiers, and other objects report kills, damage and level-ups into per-weapon and per-enemy
 * tallies. On clear or game over, popups lead either to a continue or to a finish-stage request
 * whose callbacks refresh user data and change scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using GoogleMobileAds.Api;

public class GameScene : SceneBase
{
	
	/// <summary>
	/// Created in RequestGoogleAds and destroyed, if not null, before each scene change this class
	/// starts (Title, MenuCommon or Scenario).
	/// </summary>
	GoogleMobileAds.Api.BannerView bannerView;  // バナー

	public GameResources gameResources;                 // ゲームリソース
	public GameBackground background;                   // ゲームの背景
	public GameMainCamera mainCamera;                   // ゲームのカメラ
	/// <summary>
	/// Animation names are built from the state names via ToString (StateStart, StateGameClear,
	/// StateGameOver) and from "CutIn" plus the character id.
	/// </summary>
	public Animator animator;                           // クリア、ゲームオーバー時のカメラの動き

	public GameObject gameObjectMainCharacter;          // メインキャラクター
	/// <summary>
	/// Replaced by a new instance on each continue, and the camera is re-pointed at it every frame.
	/// </summary>
	public GameMainCharacterBase mainCharacter;         // メインキャラクター本体
	/// <summary>
	/// Set only for boss entries whose stageBossFlg is 1. While it is null, the boss HP bars are
	/// never updated.
	/// </summary>
	public GameEnemyBossBase bossEnemy;                 // ボス敵本体

	/// <summary>
	/// Equals the number of configured weapon ids, including ids with no master row. It sizes
	/// gameSoldiers and the width of the button grid.
	/// </summary>
	public int weaponButtonCount;                       // ボタンの数
	/// <summary>
	/// Indexed by weapon button index. A null slot means that weapon has no soldier yet, so the
	/// next purchase creates one instead of levelling it up.
	/// </summary>
	public GameSoldier[] gameSoldiers;                  // ゲーム中の兵士

	public GameObject gameObjectWeaponButton;
	/// <summary>
	/// Holds only the buttons whose weapon master row was found, so an array position can differ
	/// from weaponButtonIndex. UpdateSoldier therefore searches by index instead of indexing
	/// directly.
	/// </summary>
	public GameWeaponButton[] gameWeaponButtons;        // 兵士ボタンのタッチ処理
	public GridLayoutGroup gridLayoutWeaponButton;      // 兵士ボタンのレイアウト

	/// <summary>
	/// Shared flag read by Update, by both spawn coroutines and by OnApplicationPause; changing it
	/// is how play is paused, resumed or ended.
	/// </summary>
	public GameDefine.STATE_GAME_SCENE state;

	public GameObject parentCharacter;                  // 親オブジェクトのキャラ
	public GameObject parentCharacterBullet;            // 親オブジェクトの弾
	public GameObject parentEnemy;                      // 親オブジェクトの敵
	public GameObject parentEnemyAttack;                // 親オブジェクトの攻撃
	public GameObject pauseButton;                      // ポーズボタン
	/// <summary>
	/// Starts at 100 and drops by 0.001 on every automatic SetDrawingOrder call, so objects placed
	/// later at the same y get a slightly smaller z.
	/// </summary>
	float positionZ = 100.0f;

	[SerializeField] Image guageCharacterHp;            // キャラクターのHPバー特大
	[SerializeField] Image guageCharacterSpecial;      // キャラクターのSPアタックバー用
	public Image guageBossHp1;                          // ボスのHPバー(数値なし)
	public Image guageBossHp2;                          // ボスのHPバー(数値あり)
	public Canvas gameBossEnemyInfo;                        // ボスのHPバーキャンバス

	public Text textCost;                               // 所持金
	public GameCharacterIcon gameCharacterIcon;         // キャラクターの強攻撃アイコン

	/// <summary>
	/// Added to cost once per frame, not scaled by deltaTime. It holds the loaded parameter divided
	/// by 100.
	/// </summary>
	public float costRecovery = 0;                      // 回復量
	/// <summary>
	/// Kept as a float so fractional per-frame recovery accumulates. It is shown truncated to an
	/// integer.
	/// </summary>
	public float cost = 0;                              // 所持金
	/// <summary>
	/// Seconds needed to charge the special attack. DeadlyAttack resets deadlyTimeCount to 0, and
	/// UpdateDeadlyTime counts it back up to this value.
	/// </summary>
	public float deadlyTime = 0;                        // 強攻撃を行うまでの時間
	public float deadlyTimeCount = 0;                     // 強攻撃時間測定用
	/// <summary>
	/// Becomes true only after the non-looping spawn list has created every entry. It stays false
	/// if that coroutine exits early on clear.
	/// </summary>
	public bool isEnemyPoped = false;

	
	public SeManager seManager;                         // 効果音
	public BgmManager bgmManager;                       // BGM

	public GameResult gameResult;                       // ゲームの成績結果

	public GameTutorialController gameTutorialController;	//ゲームチュートリアル
	/// <summary>
	/// Set to 1 by GameClear and to 0 by GameOver. It is sent to the server and decides between the
	/// scenario scene and the menu.
	/// </summary>
	int clearFlg;                                       // クリアフラグ
	/// <summary>
	/// The three mission flags start at 0 and can be set to 1 only by SetPrefsGameClear.
	/// </summary>
	int mission1;                                       // ミッション1
	int mission2;                                       // ミッション2
	int mission3;                                       // ミッション3

	float costMax = 0;                                  // 所持金上限
	/// <summary>
	/// The value ChangeCostRecoveryOriginal restores. CreateMainCharacter refreshes it, including
	/// when a continue recreates the character.
	/// </summary>
	float costRecoveryOriginal = 0;                     // 回復量(戦闘開始時の数値)
	int countDeadly = 0;                                // 強攻撃発動回数
	int countContinue = 0;                              // コンティニュー回数
	float countDamage = 0;                              // メインキャラクターの受けたダメージ量

	/// <summary>
	/// Shared by the tap-wait loops in ShowResult and ShowContinuePopup. The performance coroutines
	/// also set it to true after their animations, which ends the wait even without a tap.
	/// </summary>
	bool isTapped = false;                              // バトル終了時に飛ぶやつのタップ
	/// <summary>
	/// Stops GameOver from starting GameOverPerformance twice. It is cleared when the continue
	/// popup returns a result.
	/// </summary>
	bool continuePopupExist = false;                    // コンティニューポップアップが存在するか

	/// <summary>
	/// One weapon entry is added per created button, and the Count methods update these entries.
	/// Both lists are serialized into PlayerPrefs and into the finish-stage request.
	/// </summary>
	List<FinishStageAPIData.GameWeaponInfo> gameWeaponInfos = new List<FinishStageAPIData.GameWeaponInfo>();
	List<FinishStageAPIData.GameEnemyInfo> gameEnemyInfos = new List<FinishStageAPIData.GameEnemyInfo>();

	/// <summary>
	/// Becomes true only when GameStart completes, so an app pause during the intro never opens the
	/// pause popup.
	/// </summary>
	private bool gameStartFlag = false;

	/// <summary>
	/// Set only when clearKind is 0, to the number of master stage-enemy rows that match the
	/// scenario, chapter and stage last saved in PlayerPrefs.
	/// </summary>
	public int enemyNum = 0;

	public bool squareFlg = false;                      // クリア撃破敵スクエア報酬フラグ

	// Use this for initialization
	void Start()
	{
		// Initialize reads commonObjectFind, which this class never assigns, so the base Start
		// runs first.
		base.Start();
		Initialize();

		RequestGoogleAds();
	}

	// Update is called once per frame
	void Update()
	{
		// Only StateStart does per-frame work, so cost, the special gauge and the camera all
		// freeze in the other states.
		switch (state)
		{
			case GameDefine.STATE_GAME_SCENE.StateStart:
				UpdateCost();
				UpdateDeadlyTime();
				UpdateDisplayHp();

				// Setting the camera target every frame means the camera follows the new main
				// character after a continue without any extra wiring.
				ChangeCharacterCamera();
				break;

			case GameDefine.STATE_GAME_SCENE.StatePause:
				break;

			case GameDefine.STATE_GAME_SCENE.StateGameClear:
				break;

			case GameDefine.STATE_GAME_SCENE.StateGameOver:
				break;
		}
	}

	// ゲームの初期化
	void Initialize()
	{
		// フッター有無切り替え
		commonObjectFind.GetComponent<CommonParameters>().gameEndFlag = true;

		// Clears the stored clear flag for this run. SetPrefsGameClear writes it on clear, and
		// CallbackFinishStage resets it after a successful finish request.
		PlayerPrefs.SetInt("clearFlg", 0);

		// 各リソース取得
		gameResources = new GameResources(commonObjectFind, commonObjectFind.commonParameters.isTutorialTarget);

		// 背景に描画する画像を登録
		background.SetBackGround(gameResources.spriteBackground, gameResources.spriteFloor);

		// マネージャー取得
		seManager = CommonObjectFind.GetCommonObjectFind().seManager.GetComponent<SeManager>();
		bgmManager = CommonObjectFind.GetCommonObjectFind().bgmManager.GetComponent<BgmManager>();

		// ボス敵のHPバーを非表示
		if (gameResources.mstStage.clearKind != 1) {
			// The boss HP canvas stays enabled only when clearKind is 1.
			gameBossEnemyInfo.enabled = false;
		}

		// ボタンの生成
		CreateWeaponButtons();

		// ボタンを一旦触れなくする
		ChangeAllButtonEnable(false);
		// Buttons stay disabled until GameStart has played the intro and enabled them.
		continuePopupExist = false;

		if (commonObjectFind.commonParameters.isTutorialTarget) {
			// The pause button is hidden in the tutorial, and OnApplicationPause also skips
			// pausing there.
			pauseButton.gameObject.SetActive(false);
		}

		// Setup continues over several frames in GameStart; nothing spawns and no button responds
		// until it ends.
		StartCoroutine(GameStart());
	}

	void RequestGoogleAds() {
		string adUnitId = "YOUR_AD_UNIT_ID";
		// A standard-size banner anchored to the top of the screen, loaded with a default request.
		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}

	// 所持金のアップデート
	void UpdateCost()
	{
		// 所持金が上限を超えるまでで回復させる
		if (cost < costMax)
		{
			// The check comes before the add, so cost can end slightly above costMax. For example,
			// with costMax 1000, cost 999.5 and recovery 0.6, cost becomes 1000.1 and then stops
			// growing.
			cost += costRecovery;

			// The label is redrawn only while cost is still rising. Spending redraws it on the
			// next frame, because cost then drops below the cap.
			UpdateDisplayCost();
		}

		// 全ボタンの所持金で購入出来るかの判定
		foreach (GameWeaponButton gameWeaponButton in gameWeaponButtons)
		{
			// 所持金で購入出来る
			if (cost >= gameWeaponButton.weaponCost)
			{
				// 色は白
				gameWeaponButton.textCost.color = Color.white;
			}
			else
			{
				// 赤文字で表示
				gameWeaponButton.textCost.color = Color.red;
			}
		}
	}

	// 強攻撃時間のアップデート
	void UpdateDeadlyTime()
	{
		// 時間の計測
		if (deadlyTimeCount < deadlyTime)
		{
			// Counts real seconds. Once the count reaches deadlyTime, the gauge stops updating and
			// DeadlyCharged is called whenever isCharged is false.
			deadlyTimeCount += Time.deltaTime;
			UpdateDisplayDeadlyTime();
		}

		// 計測終了で強攻撃ボタンを中央に配置
		else if (!gameCharacterIcon.isCharged)
		{
			// 中央に配置
			gameCharacterIcon.DeadlyCharged();
		}
	}

	// 所持金の表示
	void UpdateDisplayCost()
	{
		int costInt = (int)cost;                // int型に変換
		// "#,0" adds thousands separators. Cost is truncated first, so cost 1234.7 with costMax
		// 3000 shows "1,234/3,000P".
		textCost.text = string.Format("{0:#,0}/{1:#,0}P", costInt, costMax);
	}

	// 強攻撃時間の表示
	void UpdateDisplayDeadlyTime()
	{
		// Maps charge progress from 0–1 onto a fill of 0.5–1.0. For example, 3 of 6 seconds gives
		// 0.5 × 0.5 + 0.5 = 0.75.
		guageCharacterSpecial.fillAmount = ((deadlyTimeCount / deadlyTime) * 0.5f) + 0.5f;
	}

	// HPの表示
	void UpdateDisplayHp()
	{
		if (mainCharacter != null)
		{
			// Uses the same 0.5–1.0 mapping as the special gauge: hp 50 of 200 gives 0.25 × 0.5 +
			// 0.5 = 0.625.
			guageCharacterHp.fillAmount = ((mainCharacter.hp / mainCharacter.hpMax) * 0.5f) + 0.5f;
		}
		if (bossEnemy != null)
		{
			// Both boss bars use the full 0–1 range and always show the same value.
			guageBossHp1.fillAmount = bossEnemy.hp / bossEnemy.hpMax;
			guageBossHp2.fillAmount = bossEnemy.hp / bossEnemy.hpMax;
		}
	}

	// キャラクターにカメラをつける
	void ChangeCharacterCamera()
	{
		mainCamera.ChangeCharacter(mainCharacter.gameObject);
	}

	// ゲーム開始
	IEnumerator GameStart()
	{
		// The character spawns at x −5 before the intro. Update's gameplay work waits until state
		// is set to StateStart further down.
		CreateMainCharacter(-5.0f);
		seManager.PlaySe(gameResources.dicAudioClipVoiceMainCharacter["GameStart"]);
		yield return new WaitForSeconds(1.0f);
		// Starts the intro animation, then polls each frame until the animator reports it has
		// finished.
		yield return StartCoroutine(GameFunction.PlayWaitStartAnimation(animator, GameDefine.STATE_GAME_SCENE.StateStart.ToString()));

		while (!GameFunction.IsAnimationFinished(animator, GameDefine.STATE_GAME_SCENE.StateStart.ToString()))
		{
			yield return null;
		}

		// In order: music starts, state switches to StateStart, characters start moving, spawning
		// begins, and only then do buttons accept input.
		bgmManager.PlayBgm(gameResources.audioClipBGM);
		state = GameDefine.STATE_GAME_SCENE.StateStart;
		ChangeAllCharacterState(GameDefine.STATE_CHARACTER.StateMove);
		LoadStageEnemy();
		ChangeAllButtonEnable(true);

        if (commonObjectFind.commonParameters.isTutorialTarget) {
			// The tutorial starts only after the scene is fully live.
			gameTutorialController.StartTutorial();
		}
		// From here on, OnApplicationPause may open the pause popup.
		gameStartFlag = true;
		yield break;
	}

	// メインキャラクターの生成
	void CreateMainCharacter(float respawnPosX)
	{
		string characterId = gameResources.characterId;

		gameCharacterIcon.SetIcon(gameResources.spriteMainCharacterIcon);

		MstCharacter mstCharacter = gameResources.mstCharacter;

		gameObjectMainCharacter = gameResources.gameObjectMainCharacter;
		// Uses the lowest ground line for y. The x comes from the caller: −5 at start, or the dead
		// character's x on a continue.
		gameObjectMainCharacter = Instantiate(gameObjectMainCharacter, new Vector2(respawnPosX, GetPositionMinY(gameObjectMainCharacter)), Quaternion.identity);
		mainCharacter = gameObjectMainCharacter.GetComponent<GameMainCharacterBase>();
		mainCharacter.gameScene = this;

		// 可変パラメータを取得
		mainCharacter.SetParameter(mstCharacter);
		// Each stat is looked up by reinforce id, with the rank string taken from the character
		// master row. Recovery is divided by 100, so a loaded 50 gives 0.5 per frame.
		costMax = LoadMainCharacterParameter(characterId, "003", mstCharacter.maxCost);
		costRecovery = LoadMainCharacterParameter(characterId, "002", mstCharacter.costRecovery) / 100;
		// Snapshot of recovery that ChangeCostRecoveryOriginal restores after temporary changes.
		costRecoveryOriginal = costRecovery;
		deadlyTime = LoadMainCharacterParameter(characterId, "005", mstCharacter.deadlyTime);

		mainCharacter.SetAnimator();

		mainCharacter.ChangeCharacterState(GameDefine.STATE_CHARACTER.StateStand);

		SetDrawingOrder(gameObjectMainCharacter);
		// 重なり順事前調整
		gameObjectMainCharacter.transform.Translate(0, 0, -10);

		mainCamera.SetCharacter(gameObjectMainCharacter);
	}

	// 兵士の生成
	void CreateSoldier(MstWeapon mstWeapon, int weaponButtonIndex)
	{
		// The prefab is chosen by the weapon's attack kind, and the owned-weapon row supplies
		// level-based stats to SetParameter.
		GameObject gameObjectSoldier = gameResources.dicGameObjectSoldier[mstWeapon.attackKind];
		// WeaponExTableからレベルに応じたステータスを取得
		 TblWeaponPossession weapon = commonObjectFind.commonParameters.userWeapon.Find(data => data.weaponId == mstWeapon.weaponId);

		// The soldier spawns at the main character's current x, at a random ground height.
		gameObjectSoldier = Instantiate(gameObjectSoldier, new Vector2(gameObjectMainCharacter.transform.position.x, GetPositionY(gameObjectSoldier)), Quaternion.identity);
		GameSoldier gameSoldier = gameObjectSoldier.GetComponent<GameSoldier>();
		gameSoldier.gameScene = this;

		// 可変パラメータを取得
		gameSoldier.SetParameter(mstWeapon, weapon);

		// Bullet prefab colour follows the button index. Only indices 0 to 2 get a bullet here and
		// a controller below; other indices keep the prefab's own.
		switch (weaponButtonIndex) {
			case 0:
				gameSoldier.gameObjectBullet = Resources.Load("Game/Character/Bullet/Normal_Red", typeof(GameObject)) as GameObject;

				break;
			case 1:
				gameSoldier.gameObjectBullet = Resources.Load("Game/Character/Bullet/Normal_Blue", typeof(GameObject)) as GameObject;

				break;
			case 2:
				gameSoldier.gameObjectBullet = Resources.Load("Game/Character/Bullet/Normal_Yellow", typeof(GameObject)) as GameObject;

				break;
		}
		
		gameSoldier.SetAnimator();
		switch (weaponButtonIndex) {
			case 0:
				// The loaded controller is instantiated so that each soldier gets its own
				// controller instance, chosen by colour and the weapon's animator id.
				gameObjectSoldier.GetComponent<Animator>().runtimeAnimatorController = Instantiate((Resources.Load("Game/Character/Soldier/SoldierRed_" + mstWeapon.animatorId)) as RuntimeAnimatorController);
				break;
			case 1:
				gameObjectSoldier.GetComponent<Animator>().runtimeAnimatorController = Instantiate((Resources.Load("Game/Character/Soldier/SoldierBlue_" + mstWeapon.animatorId)) as RuntimeAnimatorController);
				break;
			case 2:
				gameObjectSoldier.GetComponent<Animator>().runtimeAnimatorController = Instantiate((Resources.Load("Game/Character/Soldier/SoldierYellow_" + mstWeapon.animatorId)) as RuntimeAnimatorController);
				break;
		}
		gameSoldier.ChangeCharacterState(GameDefine.STATE_CHARACTER.StateMove);

		gameSoldier.SetColor(weaponButtonIndex);

		SetDrawingOrder(gameObjectSoldier);

		// Registering the soldier in its slot makes the next purchase on this button level it up
		// instead of spawning a second one.
		gameSoldiers[weaponButtonIndex] = gameSoldier;

		// レアオブジェクトは少し前に出ておく
		if (gameSoldier.range <= mainCharacter.range)
		{
			gameObjectSoldier.transform.position = gameObjectSoldier.transform.position + (Vector3.right * 0.2f);
		}
		else
		{
			gameObjectSoldier.transform.position = gameObjectSoldier.transform.position + (Vector3.left * 0.2f);
		}
	}

	// ステージの敵生成処理
	void LoadStageEnemy()
	{
		// The non-looping list is always scheduled, whatever the clear kind.
		StartCoroutine(PopEnemyNotloop(gameResources.mstStageEnemiesNotloop));

		// ループタイプ以外は倒す必要数を取得
		if (gameResources.mstStage.clearKind != 0) {
			foreach (MstStageEnemy mstStageEnemy in gameResources.mstStageEnemiesLoop)
			{
				StartCoroutine(PopEnemyLoop(mstStageEnemy));
			}
		} else {
			int scenarioId = PlayerPrefs.GetInt("LastScenarioNumber");
			int chapterId = PlayerPrefs.GetInt("LastChapterNumber");
			int stageId = PlayerPrefs.GetInt("LastStageNumber");
			enemyNum = commonObjectFind.mstData.mstStageEnemy.FindAll(data => data.scenarioId == scenarioId && data.chapterId == chapterId && data.stageId == stageId).Count;
		}
		// Bosses are created at once rather than on a timer.
		CreateEnemyBoss(gameResources.mstStageEnemiesBoss);
	}

	// 敵の一括生成
	IEnumerator PopEnemyNotloop(List<MstStageEnemy> mstStageEnemies)
	{
		// 合計経過時間
		float deltaTimeTotal = 0;

		// Entries are spawned in list order. The timer is not reset between entries, so each
		// popSeconds counts from when spawning began: entries at 2 and 5 appear at 2 s and 5 s.
		foreach (MstStageEnemy mstStageEnemy in mstStageEnemies)
		{
			while (true)
			{
				// 画面が切り替わった時点で抜ける
				if (state == GameDefine.STATE_GAME_SCENE.StateGameClear)
				{
					yield break;
				}

				// 特殊状態の場合は一定時間止める
				while (state == GameDefine.STATE_GAME_SCENE.StateGameOver || state == GameDefine.STATE_GAME_SCENE.StatePause || mainCharacter.state == GameDefine.STATE_CHARACTER.StateDown)
				{
					yield return null;
				}

				// Time advances only in StateStart; in any other state the loop just waits for the
				// next frame.
				if (state == GameDefine.STATE_GAME_SCENE.StateStart)
				{
					// 合計時間計算
					deltaTimeTotal += Time.deltaTime;

					// 合計時間が生成時間を過ぎていたらループを抜ける
					if (deltaTimeTotal >= mstStageEnemy.popSeconds)
					{
						break;
					}

					// クリアタイプがゲームオーバー場合は
					// 敵が残っていない判定だと合計時間を進めた上でループから抜ける
						if (gameResources.mstStage.clearKind == 0) {
						GameObject[] enemys = GameObject.FindGameObjectsWithTag("GameEnemy");

						if (enemys.Length <= 0)
						{
							deltaTimeTotal = mstStageEnemy.popSeconds;
							break;
						}
					}
				}

				// 1fずつ進める
				yield return new WaitForEndOfFrame();
			}

			// The enemy master row is looked up only when the entry is due to spawn.
			MstEnemy mstEnemy = commonObjectFind.mstData.mstEnemy.Find(data => data.enemyId == mstStageEnemy.enemyId);

			CreateEnemy(mstStageEnemy, mstEnemy);
		}

		// Reached only when every entry has spawned.
		isEnemyPoped = true;
	}

	// 指定した間隔で敵を生成
	IEnumerator PopEnemyLoop(MstStageEnemy mstStageEnemy)
	{
		// The master row is looked up once, outside the loop. The loop ends only on clear.
		MstEnemy mstEnemy = commonObjectFind.mstData.mstEnemy.Find(data => data.enemyId == mstStageEnemy.enemyId);

		// 合計経過時間
		float deltaTimeTotal = 0;

		while (true)
		{
			// 画面が切り替わった時点で抜ける
			if (state == GameDefine.STATE_GAME_SCENE.StateGameClear)
			{
				yield break;
			}

			// 特殊状態の場合は一定時間止める
			while (state == GameDefine.STATE_GAME_SCENE.StateGameOver || state == GameDefine.STATE_GAME_SCENE.StatePause || mainCharacter.state == GameDefine.STATE_CHARACTER.StateDown)
			{
				yield return null;
			}

			if (state == GameDefine.STATE_GAME_SCENE.StateStart)
			{
				// 合計時間計算
				deltaTimeTotal += Time.deltaTime;

				// 合計時間が生成時間を過ぎていたら生成
				if (deltaTimeTotal >= mstStageEnemy.popSeconds)
				{
					// 生成
					CreateEnemy(mstStageEnemy, mstEnemy);

					// Resetting the timer after each spawn makes popSeconds the repeat interval,
					// such as one enemy every 4 s.
					deltaTimeTotal = 0f;
				}
			}

			// 1fずつ進める
			yield return new WaitForEndOfFrame();
		}
	}

	// 敵の生成
	void CreateEnemy(MstStageEnemy mstStageEnemy, MstEnemy mstEnemy)
	{
		GameObject gameObjectEnemy = gameResources.dicGameObjectEnemy[mstEnemy.enemyId];
		// Regular enemies always spawn at x 58 with a random ground height.
		gameObjectEnemy = Instantiate(gameObjectEnemy, new Vector2(58.0f, GetPositionY(gameObjectEnemy)), Quaternion.identity);
		GameEnemyBase gameEnemy = gameObjectEnemy.GetComponent<GameEnemyBase>();
		gameEnemy.gameScene = this;

		// パラメータ取得
		gameEnemy.SetParameter(mstEnemy, mstStageEnemy);

		// アニメーション取得
		gameEnemy.SetAnimator();

		// 移動状態に遷移
		gameEnemy.ChangeEnemyState(GameDefine.STATE_ENEMY.StateMove);

		// 重なり順設定
		SetDrawingOrder(gameObjectEnemy);
	}

	// ゲームボス敵の生成
	void CreateEnemyBoss(List<MstStageEnemy> mstStageEnemies)
	{
		foreach (MstStageEnemy mstStageEnemy in mstStageEnemies)
		{
			// The boss master row is matched on the stage entry's enemyId.
			MstEnemyBoss mstEnemyBoss = commonObjectFind.mstData.mstEnemyBoss.Find(data => data.enemyBossId == mstStageEnemy.enemyId);

			GameObject gameObjectEnemy = gameResources.dicGameObjectEnemyBoss[mstEnemyBoss.enemyBossId];
			// Bosses keep the prefab's own y instead of a random ground height.
			gameObjectEnemy = Instantiate(gameObjectEnemy, new Vector2(58.0f, gameObjectEnemy.transform.position.y), Quaternion.identity);
			GameEnemyBossBase gameEnemyBoss = gameObjectEnemy.GetComponent<GameEnemyBossBase>();
			gameEnemyBoss.gameScene = this;

			// ボスならゲームオーバーラインのボス敵を参照する
			if (mstStageEnemy.stageBossFlg == 1)
			{
				bossEnemy = gameEnemyBoss;
			}

			// パラメータ取得
			gameEnemyBoss.SetParameter(mstEnemyBoss, mstStageEnemy);

			// アニメーション取得
			gameEnemyBoss.SetAnimator();

			// 移動状態に遷移
			gameEnemyBoss.ChangeEnemyState(GameDefine.STATE_ENEMY.StateMove);

			// 重なり順設定
			SetDrawingOrder(gameObjectEnemy);
		}
	}

	// Y座標を取得
	float GetPositionY(GameObject targetObject)
	{
		// オブジェクトの大きさの半分を塗りつぶす高さに抽出
		float y = targetObject.GetComponent <SpriteRenderer>().bounds.size.y / 2;

		// Y軸をランダムの位置に設定する
		return Random.Range(-2.65f, -2.5f) + y;
	}

	/// <summary>
	/// Places the bottom edge 0.001 below −2.65, lower than any randomly placed enemy or soldier.
	/// </summary>
	float GetPositionMinY(GameObject targetObject)
	{
		// オブジェクトの大きさの半分を塗りつぶす高さに抽出
		float y = targetObject.GetComponent<SpriteRenderer>().bounds.size.y / 2;

		// Y軸を最低位置に設定する
		return (-2.65f) + y - 0.001f;
	}

	// 武器ボタンの生成
	void CreateWeaponButtons()
	{
		// Weapon ids come from the game resources. Ids with no master row are skipped, but the
		// loop index is kept as weaponButtonIndex, so button indices still match gameSoldiers
		// slots.
		string[] weaponIds = gameResources.weaponIds;
		weaponButtonCount = weaponIds.Length;
		List<GameWeaponButton> gameWeaponButtonList = new List<GameWeaponButton>();
		gameSoldiers = new GameSoldier[weaponButtonCount];

		gameObjectWeaponButton = gameResources.gameObjectWeaponButton;

		for (int i = 0; i < weaponButtonCount; i++)
		{
			MstWeapon mstWeapon = commonObjectFind.mstData.mstWeapon.Find(data => data.weaponId == weaponIds[i]);
			if (mstWeapon == null)
			{
				continue;
			}

			GameObject gameObject = Instantiate(gameObjectWeaponButton, Vector3.zero, Quaternion.identity) as GameObject;
			// Passing false keeps the button's local layout values relative to the grid instead of
			// preserving its world position.
			gameObject.transform.SetParent(gridLayoutWeaponButton.transform, false);

			GameWeaponButton gameWeaponButton = gameObject.GetComponent<GameWeaponButton>();
			gameWeaponButton.weaponButtonIndex = i;
			gameWeaponButton.gameScene = this;
			gameWeaponButton.mstWeapon = mstWeapon;

	        // プレイデータ
			// コスト、クールタイム初期化
			if (commonObjectFind.commonParameters.isTutorialTarget)
			{
				gameWeaponButton.weaponCost = mstWeapon.cost;
				gameWeaponButton.coolTimeOriginal = mstWeapon.coolTime;
			}
			else
			{
				TblWeaponPossession weapon = commonObjectFind.GetComponent<CommonParameters>().userWeapon.Find(data => data.weaponId == mstWeapon.weaponId);

				CommonFunction.GetWeaponCostAndCoolTime_ByWeaponExLevel(mstWeapon, weapon, out gameWeaponButton.weaponCost, out gameWeaponButton.coolTimeOriginal);
			}
			gameWeaponButton.textCost.text = gameWeaponButton.weaponCost + "P";

			gameWeaponButtonList.Add(gameWeaponButton);

			gameWeaponButton.SetIcon(gameResources.dicSpriteWeapon[weaponIds[i]]);

			// Each created button gets a result-tally entry with all counts at 0, which
			// CountLevelUp and CountDestroyed rely on finding.
			gameWeaponInfos.Add(new FinishStageAPIData.GameWeaponInfo(weaponIds[i], 0, 0, 0));
		}

		// 数から配列に変更
		gameWeaponButtons = gameWeaponButtonList.ToArray();

		// グリッドレイアウトのサイズ調整
		var rect = gridLayoutWeaponButton.GetComponent<RectTransform>();
		// Width is 350 per cell plus 30 between cells. For 3 buttons: 3 × 380 − 30 = 1110 = 3 ×
		// 350 + 2 × 30.
		rect.sizeDelta = new Vector2((weaponButtonCount * 380) - 30, 190);
		// ボタンのサイズ
		GridLayoutGroup grid = gridLayoutWeaponButton.GetComponent<GridLayoutGroup>();
		grid.cellSize = new Vector2(350, 190);
		// ボタン間隔
		grid.spacing = Vector2.right * 30;
	}

	// 全キャラクターの状態遷移
	void ChangeAllCharacterState(GameDefine.STATE_CHARACTER characterState)
	{
		// StateGameOver is never sent to the main character, though soldiers receive every state.
		if (mainCharacter != null && characterState != GameDefine.STATE_CHARACTER.StateGameOver)
		{
			mainCharacter.ChangeCharacterState(characterState);
		}

		foreach (GameSoldier gameSoldier in gameSoldiers)
		{
			if (gameSoldier != null)
			{
				gameSoldier.ChangeCharacterState(characterState);
			}
		}
	}

	// 全キャラクターの現在の状態遷移に戻す
	void ChangeAllCharacterStateBefore()
	{
		// Each character returns to whatever state it held before the last broadcast. This is used
		// by resume and cut-in.
		if (mainCharacter != null)
		{
			mainCharacter.ChangeCharacterBeforeState();
		}

		foreach (GameSoldier gameSoldier in gameSoldiers)
		{
			if (gameSoldier != null)
			{
				gameSoldier.ChangeCharacterBeforeState();
			}
		}
	}

	// 全エネミーの状態遷移
	void ChangeAllEnemyState(GameDefine.STATE_ENEMY enemyState)
	{
		// Only enemies that exist at call time are found by tag; enemies spawned later start in
		// StateMove. Bosses use a separate tag.
		GameObject[] gameObjectEnemies = GameObject.FindGameObjectsWithTag("GameEnemy");

		if (gameObjectEnemies.Length > 0)
		{
			foreach (GameObject gameObjectEnemy in gameObjectEnemies)
			{
				GameEnemyBase gameEnemy = gameObjectEnemy.GetComponent<GameEnemyBase>();

				gameEnemy.ChangeEnemyState(enemyState);
			}
		}

		GameObject[] gameObjectEnemyBosses = GameObject.FindGameObjectsWithTag("GameEnemyBoss");

		if (gameObjectEnemyBosses.Length > 0)
		{
			foreach (GameObject gameObjectEnemyBoss in gameObjectEnemyBosses)
			{
				GameEnemyBossBase gameEnemyBoss = gameObjectEnemyBoss.GetComponent<GameEnemyBossBase>();

				gameEnemyBoss.ChangeEnemyState(enemyState);
			}
		}
	}

	// 全エネミーの現在の状態遷移に戻す
	void ChangeAllEnemyStateBefore()
	{
		GameObject[] gameObjectEnemies = GameObject.FindGameObjectsWithTag("GameEnemy");

		if (gameObjectEnemies.Length > 0)
		{
			foreach (GameObject gameObjectEnemy in gameObjectEnemies)
			{
				GameEnemyBase gameEnemy = gameObjectEnemy.GetComponent<GameEnemyBase>();

				gameEnemy.ChangeEnemyBeforeState();
			}
		}

		GameObject[] gameObjectEnemyBosses = GameObject.FindGameObjectsWithTag("GameEnemyBoss");

		if (gameObjectEnemyBosses.Length > 0)
		{
			foreach (GameObject gameObjectEnemyBoss in gameObjectEnemyBosses)
			{
				GameEnemyBossBase gameEnemyBoss = gameObjectEnemyBoss.GetComponent<GameEnemyBossBase>();

				gameEnemyBoss.ChangeEnemyBeforeState();
			}
		}
	}

	// 全画面の弾の状態遷移
	void ChangeAllBulletState(GameDefine.STATE_BULLET bulletState)
	{
		// Every character bullet must carry GameBullet. Enemy-bullet objects lacking
		// GameEnemyBullet are skipped.
		GameObject[] gameObjectCharacterBullets = GameObject.FindGameObjectsWithTag("GameCharacterBullet");

		if (gameObjectCharacterBullets.Length > 0)
		{
			foreach (GameObject gameObjectCharacterBullet in gameObjectCharacterBullets)
			{
				GameBullet gameBullet = gameObjectCharacterBullet.GetComponent<GameBullet>();
				gameBullet.state = bulletState;
			}
		}

		GameObject[] gameObjectEnemyBullets = GameObject.FindGameObjectsWithTag("GameEnemyBullet");

		if (gameObjectEnemyBullets.Length > 0)
		{
			foreach (GameObject gameObjectEnemyBullet in gameObjectEnemyBullets)
			{
				if (gameObjectEnemyBullet != null)
				{
					GameEnemyBullet gameEnemyBullet = gameObjectEnemyBullet.GetComponent<GameEnemyBullet>();
					if (gameEnemyBullet != null)
					{
						gameEnemyBullet.state = bulletState;
					}
				}
			}
		}
	}

	// 全弾を削除する
	void RemoveAllBullet()
	{
		GameObject[] gameObjectCharacterBullets = GameObject.FindGameObjectsWithTag("GameCharacterBullet");

		if (gameObjectCharacterBullets.Length > 0)
		{
			foreach (GameObject gameObjectCharacterBullet in gameObjectCharacterBullets)
			{
				Destroy(gameObjectCharacterBullet);
			}
		}

		GameObject[] gameObjectEnemyBullets = GameObject.FindGameObjectsWithTag("GameEnemyBullet");

		if (gameObjectEnemyBullets.Length > 0)
		{
			foreach (GameObject gameObjectEnemyBullet in gameObjectEnemyBullets)
			{
				Destroy(gameObjectEnemyBullet);
			}
		}
	}

	// 全ボタンの選択状態変更
	void ChangeAllButtonEnable(bool enable)
	{
		//　ボタンの選択状態を変える
		foreach (GameWeaponButton gameWeaponButton in gameWeaponButtons)
		{
			if (gameWeaponButton != null)
			{
				gameWeaponButton.weaponButton.enabled = enable;
			}
		}

		if (pauseButton != null)
		{
			pauseButton.transform.Find("PauseButtonTap").GetComponent<Button>().enabled = enable;
		}
		if (gameCharacterIcon != null)
		{
			gameCharacterIcon.GetComponent<Button>().enabled = enable;
		}
	}

	// ゲームクリア時は書き換え
	void SetPrefsGameClear()
	{
		// In the tutorial nothing is written, so all missions stay 0.
		if (commonObjectFind.commonParameters.isTutorialTarget)
		{
			return;
		}

		// Mission 1 needs zero continues, mission 2 at most one special attack, and mission 3 at
		// most two weapon buttons.
		if (countContinue < 1)
		{
			mission1 = 1;
		}
		if (countDeadly <= 1)
		{
			mission2 = 1;
		}
		if (weaponButtonCount <= 2)
		{
			mission3 = 1;
		}

		// Stores the run's results in PlayerPrefs, including the serialized weapon and enemy
		// tallies.
		PlayerPrefs.SetInt("clearFlg", clearFlg);
		PlayerPrefs.SetInt("mission1", mission1);
		PlayerPrefs.SetInt("mission2", mission2);
		PlayerPrefs.SetInt("mission3", mission3);
		PlayerPrefs.SetInt("specialCount", countDeadly);
		PlayerPrefs.SetInt("continueCount", countContinue);
		PlayerPrefs.SetFloat("reveivedDamageCount", countDamage);
		string weaponInfosArgs = FinishStageAPIData.CreateArgsWeaponInfo(gameWeaponInfos);
		PlayerPrefs.SetString("weaponInfo", weaponInfosArgs);
		string enemyInfosArgs = FinishStageAPIData.CreateArgsEnemyInfo(gameEnemyInfos);
		PlayerPrefs.SetString("enemyInfo", enemyInfosArgs);
	}

	// バトル終了時のリクエスト呼び出し
	void ConnectionFinishStage(UnityEngine.Events.UnityAction<FinishStageAPIData.Response> callback)
	{
		// リクエスト
		FinishStageAPIData requestData = new FinishStageAPIData();
		// Sends the same values as the prefs snapshot, but damage goes under the key
		// "damageCount".
		requestData.SetRequest("clearFlg", clearFlg);
		requestData.SetRequest("mission1", mission1);
		requestData.SetRequest("mission2", mission2);
		requestData.SetRequest("mission3", mission3);
		requestData.SetRequest("specialCount", countDeadly);
		requestData.SetRequest("continueCount", countContinue);
		requestData.SetRequest("damageCount", countDamage);

		// 武器と敵の撃破情報を設定する
		string weaponInfosArgs = FinishStageAPIData.CreateArgsWeaponInfo(gameWeaponInfos);
		requestData.SetRequest("weaponInfo", weaponInfosArgs);
		string enemyInfosArgs = FinishStageAPIData.CreateArgsEnemyInfo(gameEnemyInfos);
		requestData.SetRequest("enemyInfo", enemyInfosArgs);

		// クリア撃破敵スクエア報酬フラグ
		if (squareFlg) {
			// adsFlg is sent only when it is true.
			requestData.SetRequest("adsFlg", squareFlg);
		}
		// 通信開始
		PostWebRequest(requestData, callback);
	}

	// バトル終了時のコールバック
	void CallbackFinishStage(FinishStageAPIData.Response res)
	{
		// On failure, the retry popup can send the same request again.
		if (!res.result)
		{
			Debug.Log("ステージ終了失敗!");
			ShowFinishStageErrorPopup();
			return;
		}

		Debug.Log("ステージ終了成功!");

		// 変更があったユーザーデータをパースして無効なデータを除いたデータ部を設定
		commonObjectFind.commonParameters.SetUserDataArrayToList(res.userData, res.userWeapon, res.userCharaPossession, res.userCharaReinforce
			, res.userStage, res.userEnemy);
		
		PlayerPrefs.SetInt("clearFlg", 0);

		// ユーザーデータ取得
		GetUserAPIData requestData = new GetUserAPIData();
		PostWebRequest<GetUserAPIData.Response>(requestData, CallbackGetUser);
	}

	void ShowFinishStageErrorPopup()
	{
		seManager.PlaySe(gameResources.dicAudioClipSeStage["ButtonPush"]);
		PopupArgs args = new PopupArgs();
		args.resourcePath = "Popup/Common/SmallYesNo";
		args.dicText.Add("Text", "通信に失敗しました。リトライしますか？");
		CommonObjectFind.GetCommonObjectFind().popupManager.DisplayPopup<string>(args, FinishRetryOrTitlePopupResult);
	}

	void FinishRetryOrTitlePopupResult(string kind)
	{
		// "OK" resends the finish request with the normal callback. Any other result removes the
		// banner and returns to Title.
		if (kind == "OK")
		{
			ConnectionFinishStage(CallbackFinishStage);
		}
		else
		{
			if (bannerView != null) {
				bannerView.Destroy();
			}
			commonObjectFind.sceneChangeManager.StartSceneChange(CommonDefine.SCENE_NAME.Title);
		}
	}

	// ゲームクリア演出
	IEnumerator GameClearPerformance()
	{
		// Characters and enemies stop, bullets are removed and music stops before the result flow
		// begins.
		ChangeAllCharacterState(GameDefine.STATE_CHARACTER.StateGameClear);
		ChangeAllEnemyState(GameDefine.STATE_ENEMY.StateGameClear);
		RemoveAllBullet();
		bgmManager.StopBgm();
		seManager.PlaySe(gameResources.dicAudioClipSeStage["GameClear"]);
		// ShowResult runs in parallel. After the clear animation plus 2 s, isTapped is forced to
		// true, so results appear on a tap or automatically.
		StartCoroutine(ShowResult());
		yield return StartCoroutine(GameFunction.PlayWaitStartAnimation(animator, GameDefine.STATE_GAME_SCENE.StateGameClear.ToString()));

		while (!GameFunction.IsAnimationFinished(animator, GameDefine.STATE_GAME_SCENE.StateGameClear.ToString()))
		{
			yield return null;
		}

		yield return new WaitForSeconds(2.0f);
		isTapped = true;
	}

	// リザルトをだす処理(成功・失敗共通)
	IEnumerator ShowResult()
	{
		// Resetting the shared tap flag here makes only taps after the clear count.
		isTapped = false;
		while (!isTapped)
		{
			if (Input.GetMouseButtonDown(0))
			{
				isTapped = true;
			}

			yield return null;
		}

		// The tutorial skips the result screen: the flag is cleared, "gameTutorialPlay" is set to
		// 0 and the scene goes to the menu.
		if (commonObjectFind.commonParameters.isTutorialTarget)
		{
			if (bannerView != null) {
				bannerView.Destroy();
			}
			commonObjectFind.commonParameters.isTutorialTarget = false;
			PlayerPrefs.SetInt("gameTutorialPlay", 0);
			commonObjectFind.sceneChangeManager.StartSceneChange(CommonDefine.SCENE_NAME.MenuCommon);
			yield break;
		}

		gameResult.ShowResult(gameResources.mstStage, mission1, mission2, mission3);

        yield break;
	}

	// ゲームオーバー演出
	IEnumerator GameOverPerformance()
	{
		// Playing the animation directly and waiting a frame lets the animator enter the state
		// before the wait helpers poll it.
		animator.Play(GameDefine.STATE_GAME_SCENE.StateGameOver.ToString());
		yield return new WaitForEndOfFrame();
		bgmManager.StopBgm();
		seManager.PlaySe(gameResources.dicAudioClipSeStage["GameOver"]);
		RemoveAllBullet();
		// The continue popup waits in parallel. After the animation plus 3 s, isTapped is forced
		// to true, so the popup opens on a tap or automatically.
		StartCoroutine(ShowContinuePopup());
		yield return StartCoroutine(GameFunction.PlayWaitStartAnimation(animator, GameDefine.STATE_GAME_SCENE.StateGameOver.ToString()));
		yield return new WaitForSeconds(1.0f);
		seManager.PlaySe(gameResources.dicAudioClipVoiceMainCharacter["GameOver"]);

		while (!GameFunction.IsAnimationFinished(animator, GameDefine.STATE_GAME_SCENE.StateGameOver.ToString()))
		{
			yield return null;
		}

		yield return new WaitForSeconds(3.0f);
		isTapped = true;
	}

	// コンティニューのポップアップ表示
	IEnumerator ShowContinuePopup()
	{
		// Uses the same shared tap flag as ShowResult, so a tap during the animation opens the
		// popup early.
		isTapped = false;
		while (!isTapped)
		{
			if (Input.GetMouseButtonDown(0))
			{
				isTapped = true;
			}

			yield return null;
		}

		ContinuePopup();
	}

	/// <summary>
	/// Also reopened after the purchase popup and after a failed ad, so the player always returns
	/// to the continue choice.
	/// </summary>
	void ContinuePopup()
	{
		seManager.PlaySe(gameResources.dicAudioClipSeStage["ButtonPush"]);
		PopupArgs args = new PopupArgs();
		args.resourcePath = "Popup/Game/Continue";
		commonObjectFind.popupManager.DisplayPopup<string>(args, ContinuePopupResult);
	}

	// 戦闘放棄時のリクエスト呼び出し
	void CallbackPauseFinishStage(FinishStageAPIData.Response res)
	{
		// Same as CallbackFinishStage except the stored clear flag is not reset. This path follows
		// quitting from the pause popup.
		if (!res.result)
		{
			Debug.Log("ステージ終了失敗!");
			ShowFinishStageErrorPopup();
			return;
		}

		Debug.Log("ステージ終了成功!");

		// 変更があったユーザーデータをパースして無効なデータを除いたデータ部を設定
		commonObjectFind.commonParameters.SetUserDataArrayToList(res.userData, res.userWeapon, res.userCharaPossession, res.userCharaReinforce 
			, res.userStage, res.userEnemy);

		// ユーザーデータ取得
		GetUserAPIData requestData = new GetUserAPIData();
		PostWebRequest<GetUserAPIData.Response>(requestData, CallbackGetUser);
	}

	// ユーザーデータ取得処理
	public void CallbackGetUser(GetUserAPIData.Response res)
	{
		if (!res.result)
		{
			// A failure shows a generic error unless errCode is one of the two listed codes.
			// Either way it returns without changing scene.
			if (res.errCode != "EC0201" && res.errCode != "EC0501")
			{
				PopupArgs args = new PopupArgs();
				args.resourcePath = "Popup/Common/Small";
				args.dicText.Add("Text", "予期せぬエラーが発生しました。");
				commonObjectFind.popupManager.DisplayPopup<string>(args, null);
			}
			return;
		}

		// 変更があったユーザーデータをパースして無効なデータを除いたデータ部を設定
		commonObjectFind.commonParameters.SetUserDataArrayToList(res.userData, res.userWeapon, res.userCharaPossession, res.userCharaReinforce, 
			res.userStage, res.userEnemy);

		// Both finish paths end here after the second request succeeds.
		ChangeSceneToMenu();
	}

	// 再挑戦ポップアップの結果
	void ContinuePopupResult(string kind)
	{
		// Cleared before branching, so a later GameOver can start the game-over flow again.
		continuePopupExist = false;
		if (kind == "DIA")
		{
			// 所持数が足りない場合は購入ポップアップ表示
			if (commonObjectFind.commonParameters.userData.freeDia + commonObjectFind.commonParameters.userData.purchaseDia <= 0)
			{
				PopupArgs args = new PopupArgs();
				args.resourcePath = "Popup/Common/Purchase";
				commonObjectFind.popupManager.DisplayPopup<string>(args, PurchasePopupResult);
				return;
			}
			Debug.Log("コンティニューします");
			ConnectionGameContinue();
		}
		else if (kind == "ADS")
		{
			// An ad continue sends no server request. Success shows a thank-you popup and then
			// continues, and failure reopens the continue popup.
			commonObjectFind.adsManager.AdsStart(SuccessAdsContinue, FailedAdsContinue);
			return;
		}
		else
		{
			// Declining finishes the stage with clearFlg still 0 from GameOver.
			ConnectionFinishStage(CallbackFinishStage);
		}
	}

	public void SuccessAdsContinue()
	{
		PopupArgs args = new PopupArgs();
		args.resourcePath = "Popup/Common/Small";
		args.dicText.Add("Text", "動画視聴をありがとうございます。" + System.Environment.NewLine + "OK押下でコンティニューします。");
		commonObjectFind.popupManager.DisplayPopup<string>(args, CallbackSuccessAdsPopup);
	}
	
	public void CallbackSuccessAdsPopup(string kind)
	{
		// Continues whatever the popup returned.
		ContinueGame();
	}
	
	public void FailedAdsContinue()
	{
		PopupArgs args = new PopupArgs();
		args.resourcePath = "Popup/Common/Small";
		args.dicText.Add("Text", "動画の準備ができていません。" + System.Environment.NewLine + "しばらく待ってから再度実行をしてください。");
		commonObjectFind.popupManager.DisplayPopup<string>(args, CallbackFailedAdsPopup);
	}
	
	void CallbackFailedAdsPopup(string kind)
	{
		ContinuePopup();
	}
	

	// 購入画面からの結果
	void PurchasePopupResult(string result)
	{
		ContinuePopup();
	}

	void ConnectionGameContinue()
	{
		GameContinueAPIData requestData = new GameContinueAPIData();
		PostWebRequest<GameContinueAPIData.Response>(requestData, CallbackGameContinue);
	}

	void CallbackGameContinue(GameContinueAPIData.Response res)
	{
		// 失敗ポップアップ表示orタイトル画面へ
		if (!res.result)
		{
			Debug.Log("コンティニュー失敗!");
			ShowContinueErrorPopup();
			return;
		}

		Debug.Log("コンティニュー成功!");

		// 変更があったユーザーデータをパースして無効なデータを除いたデータ部を設定
		commonObjectFind.commonParameters.SetUserDataArrayToList(res.userData, null, null, null, null, null);

		ContinueGame();
	}

	void ContinueGame()
	{
		// キャラクターを全消し
		float liveCharacterX = gameObjectMainCharacter.transform.position.x;
		// The old character's x is saved first, so the new one spawns at the same place.
		Destroy(mainCharacter.gameObject);
		RemoveAllBullet();

		// プレイヤーを再生成
		CreateMainCharacter(liveCharacterX);

		// 兵士を復活
		foreach (GameSoldier gameSoldier in gameSoldiers)
		{
			if (gameSoldier != null)
			{
				gameSoldier.hp = gameSoldier.hpMax;
			}
		}

		// 強攻撃ボタンやボタンの強制待機終了
		foreach (GameWeaponButton gameWeaponButton in gameWeaponButtons)
		{
			// Every button's cooldown ends at once.
			gameWeaponButton.FinishCoolTime();
		}

		// 所持金演出
		cost = costMax;
		UpdateDisplayCost();

		if (deadlyTimeCount < deadlyTime) {
			// An uncharged gauge is set one second short of full. For example, with deadlyTime 20
			// and a count of 5, the count becomes 19.
			deadlyTimeCount = deadlyTime - 1.0f;
		}
		gameObjectMainCharacter.GetComponent<GameMainCharacterBase>().StartInvincible();

		// 兵士を無敵状態にする
		foreach (GameSoldier gameSoldier in gameSoldiers)
		{
			if (gameSoldier != null)
			{
				gameSoldier.StartInvincible();
			}
		}

		ChangeAllButtonEnable(true);
		
		// Characters are sent to StateMove, while enemies return to the state they held before the
		// game-over broadcast.
		ChangeAllCharacterState(GameDefine.STATE_CHARACTER.StateMove);
		ChangeAllEnemyStateBefore();

		// ゲーム開始
		state = GameDefine.STATE_GAME_SCENE.StateStart;
		bgmManager.PlayBgm(gameResources.audioClipBGM);
		// Counted after a successful continue, which makes mission 1 impossible for this run.
		countContinue++;
	}

	void ShowContinueErrorPopup()
	{
		seManager.PlaySe(gameResources.dicAudioClipSeStage["ButtonPush"]);
		PopupArgs args = new PopupArgs();
		args.resourcePath = "Popup/Common/SmallYesNo";
		args.dicText.Add("Text", "通信に失敗しました。リトライしますか？");
		CommonObjectFind.GetCommonObjectFind().popupManager.DisplayPopup<string>(args, ContinueRetryOrTitlePopupResult);
	}

	void ContinueRetryOrTitlePopupResult(string kind)
	{
		if (kind == "OK")
		{
			ConnectionGameContinue();
		}
		else
		{
			if (bannerView != null) {
				bannerView.Destroy();
			}
			commonObjectFind.sceneChangeManager.StartSceneChange(CommonDefine.SCENE_NAME.Title);
		}
	}

	// 親オブジェクトの設定
	void SetParent(GameObject targetObject)
	{
		// Parents objects by tag. An untagged object, or any tag not listed, keeps its current
		// parent.
		switch (targetObject.tag)
		{
			case "GameMainCharacter":

				targetObject.transform.parent = parentCharacter.transform;

				break;

			case "GameSoldier":
				targetObject.transform.parent = parentCharacter.transform;

				break;

			case "GameEnemy":
				targetObject.transform.parent = parentEnemy.transform;
				
				break;

			case "GameEnemyBoss":
				targetObject.transform.parent = parentEnemy.transform;
				
				break;

			case "GameCharacterBullet":
				targetObject.transform.parent = parentCharacterBullet.transform;
				
				break;

			case "GameEnemyAttack":
				targetObject.transform.parent = parentEnemyAttack.transform;
				
				break;

			case "GameEnemyBullet":
				targetObject.transform.parent = parentEnemyAttack.transform;

				break;
		}
	}

	/////////////////////// コールバック ///////////////////////

	/// <summary>
	/// 編成画面へ戻るか聞くポップアップのコールバック
	/// </summary>
	void PausePopupResult(string kind)
	{
		if (kind == "OK")
		{
			// "OK" (labelled 再開) resumes the game. Anything else ends the stage through the
			// pause-specific callback.
			GameRestart();return;
		}

		Debug.Log("ゲームを終了します");
		ConnectionFinishStage(CallbackPauseFinishStage);
	}

	// メインキャラクターの可変パラメータを補完計算して取得
	public float LoadMainCharacterParameter(string characterId, string reinforceId, string parameterRank)
	{
		// 強化データ取得、ない場合は強化レベル1のパラメータを取得する
		TblCharaReinforce characterReinforce = commonObjectFind.commonParameters.userCharaReinforce.Find(data => data.reinforceId == reinforceId && data.charaId == characterId);

		// The level defaults to 1 when no reinforce row exists and is always 1 in the tutorial.
		int level = 1;

		if ((characterReinforce != null))
		{
			if (!CommonObjectFind.GetCommonObjectFind().commonParameters.isTutorialTarget)
			{
				level = characterReinforce.level;
			}
		}

		// Finds the parameter row by reinforce id, rank and level, and returns its value.
		MstParameter targetParameter = commonObjectFind.mstData.mstParameter.Find(data => data.reinforceId == reinforceId && data.rank == parameterRank && data.level == level);

		return targetParameter.value;
	}

	// 兵士を更新する
	public void UpdateSoldier(int weaponButtonIndex)
	{
		// Searches by stored index, because gameWeaponButtons skips weapons with no master row.
		GameWeaponButton gameWeaponButton = System.Array.Find(gameWeaponButtons, button => button.weaponButtonIndex == weaponButtonIndex);

		// 所持金で購入できない場合は処理を行わない
		if (cost < gameWeaponButton.weaponCost)
		{
			return;
		}

		// クールタイム場も処理を行わない
		if (gameWeaponButton.isCoolTime)
		{
			return;
		}

		seManager.PlaySe(gameResources.dicAudioClipSeStage["PowerUp"]);

		// 兵士がいない場合は指定した兵士を召還
		if (gameSoldiers[weaponButtonIndex] == null)
		{
			CreateSoldier(gameWeaponButton.mstWeapon, weaponButtonIndex);
		}
		// 兵士がいる場合はレベルアップ
		else
		{
			gameSoldiers[weaponButtonIndex].LevelUp();
			CountLevelUp(gameWeaponButton.mstWeapon.weaponId);
			switch (gameSoldiers[weaponButtonIndex].levelUpCount) {
				case 2:
					Debug.Log("Lv2");
					break;
				case 4:
					Debug.Log("Lv4");
					break;
				case 6:
					Debug.Log("Lv6");
					break;
				case 8:
					Debug.Log("Lv8");
					break;
			}
		}

		// 所持金から値段分を消費する
		cost -= gameWeaponButton.weaponCost;

		// ボタン押下時のクールタイム開始
		StartCoroutine(gameWeaponButton.WeaponButtonCoolTime());
	}

	// 強攻撃を行う
	public void DeadlyAttack()
	{
		// Restarting the count makes UpdateDeadlyTime charge the gauge again from empty.
		deadlyTimeCount = 0;

		mainCharacter.StartDeadlyAttack();
		countDeadly++;
	}

	// カットインを再生
	public IEnumerator PlayCutIn()
	{
		// The cut-in plays with gameplay paused and no popup. GameRestart then restores each
		// object's previous state and sets state to StateStart.
		GamePauseNoPopup();

		Debug.Log("カットイン");
		seManager.PlaySe(gameResources.dicAudioClipVoiceMainCharacter["DeadlyAttack"]);
		yield return StartCoroutine(GameFunction.PlayWaitStartAnimation(animator, "CutIn" + gameResources.characterId));

		while (!GameFunction.IsAnimationFinished(animator, "CutIn" + gameResources.characterId))
		{
			yield return null;
		}

		GameRestart();

		seManager.PlaySe(gameResources.dicAudioClipSeStage["Deadly1"]);

		yield break;
	}

	// コストの回復量を変える
	public void ChangeCostRecovery(float changeRate)
	{
		// The change compounds on the current value. A rate of 0.5 turns 0.4 into 0.6, and a
		// second call turns it into 0.9. ChangeCostRecoveryOriginal undoes it.
		costRecovery += costRecovery * changeRate;
	}

	// コストの回復量を参照用数値に戻す
	public void ChangeCostRecoveryOriginal()
	{
		costRecovery = costRecoveryOriginal;
	}

	// 武器ボタンのクールタイムを変える
	public void ChangeWeaponCoolTime(float changeRate)
	{
		foreach (GameWeaponButton gameWeaponButton in gameWeaponButtons)
		{
			if (gameWeaponButton != null)
			{
				// Each button applies the rate to its own cooldown; null buttons are skipped.
				gameWeaponButton.ChangeCoolTime(changeRate);
			}
		}
	}

	// 武器ボタンのクールタイムを参照用数値に戻す
	public void ChangeWeaponCoolTimeOriginal()
	{
		foreach (GameWeaponButton gameWeaponButton in gameWeaponButtons)
		{
			if (gameWeaponButton != null)
			{
				gameWeaponButton.ChangeCoolTimeOriginal();
			}
		}
	}

	// ダメージを受けた量の集計
	public void CountDamage(float damageVolume)
	{
		countDamage += damageVolume;
	}

	// レベルアップ時に進化した回数のカウンティング
	public void CountLevelUp(string weaponId)
	{
		// Expects an entry for the weapon, which CreateWeaponButtons adds for each created button.
		FinishStageAPIData.GameWeaponInfo weaponInfo = gameWeaponInfos.Find(data => data.weaponId == weaponId);
		weaponInfo.levelUpCount++;
	}

	// 撃破された回数をカウント(ゲームで使うやつ弾き)
	public void CountDestroyed(string weaponId)
	{
		FinishStageAPIData.GameWeaponInfo weaponInfo = gameWeaponInfos.Find(data => data.weaponId == weaponId);
		weaponInfo.destroyedCount++;
	}

	// 敵を倒した数をカウント
	public void CountDefeatedEnemy(string weaponId, string enemyId)
	{
		FinishStageAPIData.GameWeaponInfo weaponInfo = gameWeaponInfos.Find(data => data.weaponId == weaponId);
		// A weapon with no entry yet gets a new one starting at a count of 1.
		if (weaponInfo == null)
		{
			gameWeaponInfos.Add(new FinishStageAPIData.GameWeaponInfo(weaponId, 1, 0, 0));
		}
		else
		{
			weaponInfo.defeatedEnemyCount++;
		}

		// Ids whose first three characters match one of these six prefixes are recorded as that
		// prefix plus "01", so "00203" is tallied as "00201". The id needs at least three
		// characters.
		if (
			enemyId.Substring(0, 3) == "001" ||
			enemyId.Substring(0, 3) == "002" ||
			enemyId.Substring(0, 3) == "003" ||
			enemyId.Substring(0, 3) == "009" ||
			enemyId.Substring(0, 3) == "106" ||
			enemyId.Substring(0, 3) == "107"
		)
		{
			enemyId = enemyId.Substring(0, 3) + "01";
		}

		FinishStageAPIData.GameEnemyInfo enemyInfo = gameEnemyInfos.Find(data => data.enemyId == enemyId);
		// The first kill of an enemy id adds an entry with a count of 1; later kills increment it.
		if (enemyInfo == null)
		{
			gameEnemyInfos.Add(new FinishStageAPIData.GameEnemyInfo(enemyId, 1));
		}
		else
		{
			enemyInfo.defeatedCount++;
		}
	}

	// 広告見たくさ
	public void SetSquareFlg()
	{
		// Once set, adsFlg is included in the finish-stage request.
		squareFlg = true;
	}

	///////////////////////////////////////////////////////////

	// ゲームを一時停止、ポップアップなし
	public void GamePauseNoPopup()
	{
		// Input is disabled and every character, enemy and bullet stops; GameRestart undoes each
		// of these steps.
		state = GameDefine.STATE_GAME_SCENE.StatePause;
		ChangeAllButtonEnable(false);
		ChangeAllCharacterState(GameDefine.STATE_CHARACTER.StateStop);
		ChangeAllEnemyState(GameDefine.STATE_ENEMY.StateStop);
		ChangeAllBulletState(GameDefine.STATE_BULLET.StateStop);
	}

	// ポーズ１
	public void GamePause()
	{
		// ゲームを一時停止
		GamePauseNoPopup();

		seManager.PlaySe(gameResources.dicAudioClipSeStage["ButtonPush"]);
		PopupArgs args = new PopupArgs();
		args.resourcePath = "Popup/Common/SmallYesNo";
		args.dicText.Add("Text", "PAUSE");
		args.dicText.Add("YesButton/Text", "再開");
		args.dicText.Add("NoButton/Text", "HOME");
        // The popup's yes and no buttons are relabelled as resume and HOME, and PausePopupResult
        // handles the choice.
        commonObjectFind.popupManager.DisplayPopup<string>(args, PausePopupResult);
	}

	// ゲームを再開
	public void GameRestart()
	{
		// State returns to StateStart, so Update and the spawn timers resume, and everything else
		// returns to its previous state.
		state = GameDefine.STATE_GAME_SCENE.StateStart;
		ChangeAllButtonEnable(true);
		ChangeAllCharacterStateBefore();
		ChangeAllEnemyStateBefore();
		ChangeAllBulletState(GameDefine.STATE_BULLET.StateMove);
	}

	// ゲームクリア時の処理
	public void GameClear()
	{
		// clearFlg must be 1 before SetPrefsGameClear writes it.
		clearFlg = 1;
		state = GameDefine.STATE_GAME_SCENE.StateGameClear;
		ChangeAllButtonEnable(false);
		ChangeAllCharacterState(GameDefine.STATE_CHARACTER.StateStop);
		ChangeAllEnemyState(GameDefine.STATE_ENEMY.StateStop);
		ChangeAllBulletState(GameDefine.STATE_BULLET.StateStop);
		ChangeAllButtonEnable(false);
		Debug.Log("GameClear!!");
		
		SetPrefsGameClear();
	    StartCoroutine(GameClearPerformance());
	}

	// メインキャラクターがダウンした時の処理
	public void MainCharacterDown()
	{
		// Soldiers and enemies receive StateGameOver, but the main character does not. The scene
		// state is unchanged, so spawners stall only through the main character's own state.
		ChangeAllCharacterState(GameDefine.STATE_CHARACTER.StateGameOver);
		ChangeAllEnemyState(GameDefine.STATE_ENEMY.StateGameOver);
		ChangeAllBulletState(GameDefine.STATE_BULLET.StateStop);
		ChangeAllButtonEnable(false);
	}

	// ゲームオーバー時の処理
	public void GameOver()
	{
		clearFlg = 0;
		state = GameDefine.STATE_GAME_SCENE.StateGameOver;
		Debug.Log("GameOver");

		// Repeated calls only update state; the game-over flow starts once until a continue result
		// clears the guard.
		if (!continuePopupExist)
		{
			continuePopupExist = true;
		    StartCoroutine(GameOverPerformance());
		}
	}

	// ゲームクリア時・ゲームオーバー時の通信まで飛ばす
	public void ConnectionGameClear()
	{
		// The clear and game-over flows both send the finish request through this method.
		ConnectionFinishStage(CallbackFinishStage);
	}

	// 編成画面に戻る
	public void ChangeSceneToMenu()
	{
		MstStage mstStage = gameResources.mstStage;
		
		if( bannerView != null ) {
			bannerView.Destroy();
		}
		
		// Goes to the menu unless the stage has an after-talk id and was cleared, in which case it
		// goes to the scenario scene.
		if (mstStage.afterTalkingId == 0 || clearFlg == 0)
		{
			commonObjectFind.sceneChangeManager.StartSceneChange(CommonDefine.SCENE_NAME.MenuCommon); return;
		}

		commonObjectFind.sceneChangeManager.StartSceneChange(CommonDefine.SCENE_NAME.Scenario);
	}

	/////////////////////////// 重なり順 ///////////////////////////

	// 重なり順を手動で設定
	public void SetDrawingOrder(GameObject targetObject, float targetPositionZ)
	{
		// Sets z directly and does not consume a step of the automatic depth counter.
		targetObject.transform.position = new Vector3(targetObject.transform.position.x, targetObject.transform.position.y, targetPositionZ);

		SetParent(targetObject);
	}

	// 重なり順を自動で設定
	public void SetDrawingOrder(GameObject targetObject)
	{
		// z is the object's y plus the counter. For example, y −1.5 with the counter at 100 gives
		// 98.5, and the next call starts from 99.999.
		targetObject.transform.position = new Vector3(targetObject.transform.position.x, targetObject.transform.position.y, targetObject.transform.position.y + positionZ);

		SetParent(targetObject);

		positionZ -= 0.001f;
	}

	public override void StartScene()
	{
	}

	private void OnApplicationPause(bool pause) {
		// ポーズ中ではない
		if (pause && gameStartFlag && state == GameDefine.STATE_GAME_SCENE.StateStart && !CommonObjectFind.GetCommonObjectFind().commonParameters.isTutorialTarget) {
			GamePause();
		}
	}
}

/*
 * A Unity component lets one button send one of eleven server API requests, chosen by the
 * buttonKind set on it. TapButton switches on that kind and calls a private builder, which creates
 * the matching API data object, fills it with fixed test values through SetRequest, and hands it
 * to the inherited PostWebRequest along with a public callback. Most callbacks log the result and
 * overwrite the shared user data in commonObjectFind.commonParameters; some also replace the
 * weapon or character-reinforce lists with the response contents. Start must run before the
 * stamina callback, because that callback uses menuObjectFind.
 */
using UnityEngine;

public class ConnectionTest : SceneBase
{
    //ボタン種別
	public enum TEST_BUTTON_KIND
    {
        TEST_HEAL_STAMINA,                      //スタミナ回復 
        TEST_CONTINUE,                          //コンティニュー
        TEST_GET_SHOP_DIA_LIST,                 //ダイヤリスト取得
        TEST_GET_SHOP_COIN_LIST,                //コインリスト取得
        TEST_PURCHASE_COIN,                     //コイン購入
        TEST_REINFORCE_WEAPON,                  //武器強化
        TEST_REINFORCE_CHARACTER,               //キャラ強化
        TEST_START_STAGE,                       //ステージスタート
        TEST_ROLL_1_GACHA,                      //1回ガチャ
        TEST_ROLL_10_GACHA,                     //10回ガチャ
        TEST_FINISH_STAGE,                      //ステージ終了
    }

	/// <summary>
	/// TapButton reads this public field on every tap, so a change made at runtime affects the next
	/// tap.
	/// </summary>
	public TEST_BUTTON_KIND buttonKind;  //ボタン種別
    /// <summary>
    /// This is null until Start assigns it, and only CallbackHealStamina uses it.
    /// </summary>
    MenuObjectFind menuObjectFind;

    void Start()
    {
        // Calls SceneBase's Start first so that this Start does not skip the base setup.
        base.Start();
        menuObjectFind = MenuObjectFind.GetMenuObjectFind();
    }

    /// <summary>
	/// ボタンタップ
	/// </summary>
	public void TapButton()
    {
        // The switch has no default, so a value outside the listed cases sends no request.
        switch (buttonKind)
        {
            case TEST_BUTTON_KIND.TEST_HEAL_STAMINA:
                HealStamina();
                break;
            case TEST_BUTTON_KIND.TEST_CONTINUE:
                GameContinue();
                break;
            case TEST_BUTTON_KIND.TEST_GET_SHOP_COIN_LIST:
                GetShopCoinList();
                break;
            case TEST_BUTTON_KIND.TEST_GET_SHOP_DIA_LIST:
                GetShopDiaList();
                break;
            case TEST_BUTTON_KIND.TEST_PURCHASE_COIN:
                PurchaseCoin();
                break;
            case TEST_BUTTON_KIND.TEST_REINFORCE_WEAPON:
                ReinforceWeapon();
                break;
			case TEST_BUTTON_KIND.TEST_REINFORCE_CHARACTER:
				ReinforceCharacter();
				break;
            case TEST_BUTTON_KIND.TEST_START_STAGE:
                StartStage();
                break;
            case TEST_BUTTON_KIND.TEST_ROLL_1_GACHA:
                Roll1Gacha();
                break;
            case TEST_BUTTON_KIND.TEST_ROLL_10_GACHA:
                Roll10Gacha();
                break;
            case TEST_BUTTON_KIND.TEST_FINISH_STAGE:
                FinishStage();
                break;

        }
    }

    /// <summary>
	/// スタミナ回復
	/// </summary>
	private void HealStamina()
    {
        // No parameters are set, so the request goes out exactly as constructed.
        var request = new HealStaminaAPIData();
        //リクエスト
        PostWebRequest<HealStaminaAPIData.Response>(request, CallbackHealStamina);
    }
    /// <summary>
    /// userData is assigned before UpdateHeaderInfo runs, so the header is redrawn from the new
    /// response data and not from the old values.
    /// </summary>
    public void CallbackHealStamina(HealStaminaAPIData.Response res)
    {
        Debug.Log("スタミナ回復成功!");
        //ユーザーデータ更新
        commonObjectFind.commonParameters.userData = res.userData;
        menuObjectFind.menuHeaderManager.UpdateHeaderInfo();
    }

    /// <summary>
	/// ゲームコンティニュー
	/// </summary>
	private void GameContinue()
    {
        var request = new GameContinueAPIData();
        //リクエスト
        PostWebRequest<GameContinueAPIData.Response>(request, CallbackGameContinue);
    }
    /// <summary>
    /// Replaces only userData; the weapon and reinforce lists are left unchanged.
    /// </summary>
    public void CallbackGameContinue(GameContinueAPIData.Response res)
    {
        Debug.Log("コンティニュー成功!");
        //ユーザーデータ更新
        commonObjectFind.commonParameters.userData = res.userData;
    }

    /// <summary>
	/// コインリスト取得
	/// </summary>
	private void GetShopCoinList()
    {
		var request = new GetShopCoinAPIData();
        //リクエスト
        PostWebRequest<GetShopCoinAPIData.Response>(request, CallbackGetShopCoinList);
	}
	/// <summary>
	/// Prints one line per itemList entry between two separator lines; an empty list prints only
	/// the separators.
	/// </summary>
	public void CallbackGetShopCoinList(GetShopCoinAPIData.Response res)
	{
        Debug.Log("コインリスト取得成功!");
        Debug.Log("####################");
        for (int i = 0; i < res.itemList.Length; i++)
        {
            Debug.Log("コイン数 : " + res.itemList[i].coin + "   ダイヤ数 : " + res.itemList[i].price);
        }
        Debug.Log("####################");
	}

    /// <summary>
	/// ダイヤリスト取得
	/// </summary>
	private void GetShopDiaList()
    {
		var request = new GetShopDiaAPIData();
        //リクエスト
        PostWebRequest<GetShopDiaAPIData.Response>(request, CallbackGetShopDiaList);
	}
	/// <summary>
	/// Same as the coin list, except each entry prints its dia count and its price.
	/// </summary>
	public void CallbackGetShopDiaList(GetShopDiaAPIData.Response res)
	{
        Debug.Log("ダイヤリスト取得成功!");
        Debug.Log("####################");
        for (int i = 0; i < res.itemList.Length; i++)
        {
            Debug.Log("ダイヤ数 : " + res.itemList[i].dia + "   値段 : " + res.itemList[i].price);
        }
        Debug.Log("####################");
	}

    /// <summary>
	/// コイン購入
	/// </summary>
	private void PurchaseCoin()
    {
        // The item to buy is a fixed string id, so every tap requests the same item.
        var request = new PurchaseCoinAPIData();
        //リクエスト設定
        request.SetRequest("itemId", "102");
        //リクエスト
        PostWebRequest<PurchaseCoinAPIData.Response>(request, CallbackPurchaseCoin);
    }
    public void CallbackPurchaseCoin(PurchaseCoinAPIData.Response res)
    {
        Debug.Log("コイン購入成功!");
        //ユーザーデータ更新
        commonObjectFind.commonParameters.userData = res.userData;
    }

    /// <summary>
	/// 武器強化
	/// </summary>
	private void ReinforceWeapon()
    {
        var request = new ReinforceWeaponAPIData();
        //リクエスト設定
        request.SetRequest("weaponId", "01001");
        //リクエスト
        PostWebRequest<ReinforceWeaponAPIData.Response>(request, CallbackEnforceWeapon);
    }
    /// <summary>
    /// The weapon list is replaced, not merged: Clear followed by AddRange leaves exactly the
    /// entries in res.userWeapon, so a response with 3 weapons leaves 3 in the list.
    /// </summary>
    public void CallbackEnforceWeapon(ReinforceWeaponAPIData.Response res)
    {
        Debug.Log("武器強化成功!");
        //ユーザーデータ更新
        commonObjectFind.commonParameters.userData = res.userData;
        //ユーザー武器データ更新
        commonObjectFind.commonParameters.userWeapon.Clear();
        commonObjectFind.commonParameters.userWeapon.AddRange(res.userWeapon);
    }

	/// <summary>
    /// キャラ強化
	/// </summary>
    private void ReinforceCharacter()
    {
        // Both ids are sent as strings, and each key is set through its own SetRequest call.
        var request = new ReinforceCharacterAPIData();
        //リクエスト設定
        request.SetRequest("reinforceId", "001");
        request.SetRequest("charaId", "001");
        //リクエスト
        PostWebRequest<ReinforceCharacterAPIData.Response>(request, CallbackReinforceCharacter);
    }
    /// <summary>
    /// Uses the same clear-then-add replacement as the weapon callback, applied to
    /// userCharaReinforce.
    /// </summary>
    public void CallbackReinforceCharacter(ReinforceCharacterAPIData.Response res)
    {
        Debug.Log("キャラ強化成功!");
        //ユーザーデータ更新
        commonObjectFind.commonParameters.userData = res.userData;
        //ユーザーキャラ強化データ更新
        commonObjectFind.commonParameters.userCharaReinforce.Clear();
        commonObjectFind.commonParameters.userCharaReinforce.AddRange(res.userCharaReinforce);
    }

    /// <summary>
	/// ステージスタート
	/// </summary>
	private void StartStage()
    {
        // scenarioId, chapterId and stageId are passed as ints while charaId is a string, so
        // SetRequest accepts both kinds of value.
        var request = new StartStageAPIData();
        //リクエスト設定
        request.SetRequest("scenarioId", 1);
        request.SetRequest("chapterId", 1);
        request.SetRequest("stageId", 1);
        request.SetRequest("charaId", "001");
        //リクエスト
        PostWebRequest<StartStageAPIData.Response>(request, CallbackStartStage);
    }
    public void CallbackStartStage(StartStageAPIData.Response res)
    {
        Debug.Log("ステージスタート成功!");
        //ユーザーデータ更新
        commonObjectFind.commonParameters.userData = res.userData;
    }

    /// <summary>
	/// ステージ終了
	/// </summary>
	private void FinishStage()
    {
        // Every flag is sent as true, which makes each call report a cleared stage with all three
        // missions done.
        var request = new FinishStageAPIData();
        //リクエスト設定
        request.SetRequest("clearFlg", true);
        request.SetRequest("mission1", true);
        request.SetRequest("mission2", true);
        request.SetRequest("mission3", true);
        //リクエスト
        PostWebRequest<FinishStageAPIData.Response>(request, CallbackFinishStage);
    }
    public void CallbackFinishStage(FinishStageAPIData.Response res)
    {
        Debug.Log("ステージスタート成功!");
        //ユーザーデータ更新
        commonObjectFind.commonParameters.userData = res.userData;
    }

    /// <summary>
	/// 一回ガチャ
	/// </summary>
	private void Roll1Gacha()
    {
        // Uses the same fixed gachaId as the 10-roll request, so the two differ only in the API
        // data type.
        var request = new Roll1GachaAPIData();
        //リクエスト設定
        request.SetRequest("gachaId", "101");
        //リクエスト
        PostWebRequest<Roll1GachaAPIData.Response>(request, CallbackRoll1Gacha);
    }
    /// <summary>
    /// Replaces userData and userWeapon in the same way as CallbackEnforceWeapon, then logs
    /// gachaResult.
    /// </summary>
    public void CallbackRoll1Gacha(Roll1GachaAPIData.Response res)
    {
        Debug.Log("ガチャ抽選成功!");
        //ユーザーデータ更新
        commonObjectFind.commonParameters.userData = res.userData;
        //ユーザー武器データ更新
        commonObjectFind.commonParameters.userWeapon.Clear();
        commonObjectFind.commonParameters.userWeapon.AddRange(res.userWeapon);
        
        Debug.Log("当選武器 : " + res.gachaResult);
    }

    /// <summary>
	/// 10回ガチャ
	/// </summary>
	private void Roll10Gacha()
    {
        var request = new Roll10GachaAPIData();
        //リクエスト設定
        request.SetRequest("gachaId", "101");
        //リクエスト
        PostWebRequest<Roll10GachaAPIData.Response>(request, CallbackRoll10Gacha);
    }
    public void CallbackRoll10Gacha(Roll10GachaAPIData.Response res)
    {
        // This is the only callback that checks res.result; on false it returns before any
        // assignment, so userData and userWeapon keep their previous contents.
        if (!res.result)
        {
            Debug.Log("エラー発生!");
            return;
        }
        Debug.Log("ガチャ抽選成功!");
        //ユーザーデータ更新
        commonObjectFind.commonParameters.userData = res.userData;
        //ユーザー武器データ更新
        commonObjectFind.commonParameters.userWeapon.Clear();
        commonObjectFind.commonParameters.userWeapon.AddRange(res.userWeapon);
        
        Debug.Log("当選武器 : " + res.gachaResult);
    }

    /// <summary>
    /// Overrides SceneBase's StartScene with an empty body, so nothing runs when the scene starts
    /// through this hook.
    /// </summary>
    public override void StartScene()
    {

    }
}

/*
 * Runs the title screen: on start it fixes the frame rate, writes default settings once, resends
 * any pending stage result, and plays a title voice. A tap, unless input is blocked, either
 * fetches the saved user or registers a new one. Both callbacks load the server's user data into
 * commonParameters and then route to terms of service, the tutorial game, or the menu, depending
 * on stored flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// タイトルシーン画面.
/// </summary>
public class TitleScene : SceneBase
{
    /// <summary>
    /// Title voices; PlayTitleCall picks index 0 or 1, so at least two clips are needed.
    /// </summary>
    [SerializeField]
    private AudioClip[] TitleClip;

    //---------------
    // 基本メソッド.
    //---------------

    /// <summary>
    /// 初期化.
    /// </summary>
    private void Start()
    {
        base.Start();

        // Requests 60 frames per second for the app from here on.
        Application.targetFrameRate = 60;
        SetInitPrefs();
        CheckGameClearFlag();

        StartCoroutine(PlayTitleCall());
    }

    /// <summary>
    /// ゲーム起動時のボイスを再生する.
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayTitleCall()
    {
        // The voice waits a tenth of a second after the scene starts before playing.
        yield return new WaitForSeconds(0.1f);
        // Int Random.Range excludes the upper bound, so this yields 0 or 1.
        var callChara = UnityEngine.Random.Range(0, 2);
        commonObjectFind.seManager.GetComponent<SeManager>().PlaySe(TitleClip[callChara]);
    }


    //---------------
    // 独自メソッド.
    //---------------

    /// <summary>
    /// シーン開始時の動きを設定するメソッド（非推奨）.
    /// </summary>
    public override void StartScene()
    {
    }

    /// <summary>
    /// 画面が（タップされたら）押された時の処理
    /// </summary>
    public void TapButton()
    {
        // 操作不可の時処理を実行しない.
        if (commonObjectFind.commonParameters.cantTouch || commonObjectFind.commonParameters.isConnecting)
        {
            // Ignores taps while cantTouch or isConnecting is set, so no sound or request starts
            // then.
            return;
        }

        // SE再生.
        commonObjectFind.seManager.GetComponent<SeManager>().PlaySe(SoundDefine.SE_KIND.Button);

        // UserID is written in CallbackAddUser after a successful registration, so later taps
        // fetch the existing user instead of registering again.
        if (PlayerPrefs.HasKey("UserID"))
        {
            GetUserInfo();
        }
        else
        {
            AddUserData();
        }
    }

    /// <summary>
    /// ユーザー情報取得.
    /// </summary>
    private void GetUserInfo()
    {
        // ユーザー情報取得用API処理のリクエスト用データを作成
        GetUserAPIData apiData = new GetUserAPIData();
        // 処理後 Web APIリクエスト処理を実行するメソッド
        PostWebRequest<GetUserAPIData.Response>(apiData, CallbackGetUser);
    }

    /// <summary>
    /// ユーザー情報を新規登録する.
    /// </summary>
    private void AddUserData()
    {
        // ユーザー情報取得用API処理のリクエスト用データを作成
        AddUserAPIData apiData = new AddUserAPIData();
        // 処理後 Web APIリクエスト処理を実行するメソッド
        PostWebRequest<AddUserAPIData.Response>(apiData, CallbackAddUser);
    }

    /// <summary>
    /// ユーザー情報取得に成功時の処理
    /// </summary>
    /// <param name="res"></param>
    public void CallbackGetUser(GetUserAPIData.Response res)
    {
        // On failure no user data is loaded and no scene change happens, so the player stays on
        // the title and may tap again.
        if (!res.result)
        {
            // Only the two listed codes end silently; any other code shows the generic retry
            // popup.
            if (res.errCode != "EC0201" && res.errCode != "EC0501")
            {
                PopupArgs popupArgs = new PopupArgs();
                popupArgs.resourcePath = "Popup/Common/Small";
                popupArgs.dicText.Add("Text", "予期せぬエラーが発生しました。\r\n時間をおいて再度ボタンを押してください。");
                commonObjectFind.popupManager.DisplayPopup<String>(popupArgs, null);
            }
            return;
        }
        commonObjectFind.commonParameters.SetUserDataArrayToList(res.userData, res.userWeapon, res.userCharaPossession, res.userCharaReinforce, res.userStage, res.userEnemy);
        AfterCommunicateServerProcess();
    }

    /// <summary>
    /// ユーザー情報を新規登録に成功時の処理
    /// </summary>
    /// <param name="res"></param>
    public void CallbackAddUser(AddUserAPIData.Response res)
    {
        if (!res.result)
        {
            // Registration errors are handed to CommonFunction.ErrorCheck and no ID is saved, so
            // the next tap tries to register again.
            CommonFunction.ErrorCheck(res.errCode);
            return;
        }
        // User data is loaded before the ID is saved and before routing, as on the fetch path.
        commonObjectFind.commonParameters.SetUserDataArrayToList(res.userData, res.userWeapon, res.userCharaPossession, res.userCharaReinforce, res.userStage, res.userEnemy);
        // Saving UserID and AuthPass makes TapButton take the GetUserInfo branch from then on.
        PlayerPrefs.SetString("UserID", res.userData.userId);
        PlayerPrefs.SetString("AuthPass", res.userData.authPass);
        AfterCommunicateServerProcess();
    }

    /// <summary>
    ///  サーバ通信直後の処理
    /// </summary>
    private void AfterCommunicateServerProcess()
    {
        // 利用規約済か
        if (PlayerPrefs.HasKey("TermsOfServiceFlg") && PlayerPrefs.GetInt("TermsOfServiceFlg") == 1)
        {
            // チュートリアル済か
            if (PlayerPrefs.HasKey("gameTutorialPlay") && PlayerPrefs.GetInt("gameTutorialPlay") == 0)
            {
                // メニューシーンへ遷移
                commonObjectFind.sceneChangeManager.StartSceneChange(CommonDefine.SCENE_NAME.MenuCommon);
            }
            else// チュートリアルにてゲームシーンへ遷移
            {
                // The Game scene is entered as a tutorial when gameTutorialPlay is missing or not
                // 0; the flag is set before the scene change begins.
                commonObjectFind.commonParameters.isTutorialTarget = true;
                commonObjectFind.sceneChangeManager.StartSceneChange(CommonDefine.SCENE_NAME.Game);
            }
        }
        // 利用規約画面へ遷移
        else
        {
            // Reached when TermsOfServiceFlg is missing or not 1, whatever the tutorial flag says.
            commonObjectFind.sceneChangeManager.StartSceneChange(CommonDefine.SCENE_NAME.TermsOfService);
        }
    }


    /// <summary>
    /// 初期設定値をPrefsに登録.
    /// </summary>
    private void SetInitPrefs()
    {
        // GetInt returns 0 for a missing key, so this block runs on first launch and not again
        // once initSetting, written last, is 1.
        if (PlayerPrefs.GetInt("initSetting") != 1)
        {
            PlayerPrefs.SetInt("SettingBGM", 1);
            PlayerPrefs.SetInt("SettingSE", 1);
            PlayerPrefs.SetString("LastMainCharacterId", "001");
            PlayerPrefs.SetInt("LastScenarioNumber", 1);
            PlayerPrefs.SetInt("LastChapterNumber", 1);
            PlayerPrefs.SetInt("LastStageNumber", 1);
            PlayerPrefs.SetInt("WeaponEditIndex", 1);
            // 初期設定値読み込み用Prefs
            PlayerPrefs.SetInt("initSetting", 1);
        }
    }

    /// <summary>
    /// クリア情報を保存するメソッド.
    /// アプリ再起動時はゲームオーバーのステージ情報は送れていないので、
    /// クリア後にフィニッシュステージじゃない場合対象。
    /// </summary>
    private void CheckGameClearFlag()
    {
        // clearFlg is reset only when CallbackFinishStage gets a successful reply, so a result that
        // is refused, or whose callback never runs, stays pending for the next launch.
        if (PlayerPrefs.GetInt("clearFlg") == 1)
        {
            // API通信処理を行う
            ConnectionFinishStage(CallbackFinishStage);
        }
    }

    /// <summary>
    /// 対戦終了時の情報を記憶するメソッド.
    /// </summary>
    /// <param name="callback"></param>
    private void ConnectionFinishStage(UnityEngine.Events.UnityAction<FinishStageAPIData.Response> callback)
    {
        // Each field comes from values stored in PlayerPrefs; a missing key is sent as 0 or an
        // empty string.
        FinishStageAPIData apiData = new FinishStageAPIData();

        // 結果関連情報入力.
        apiData.SetRequest("clearFlg", PlayerPrefs.GetInt("clearFlg"));
        apiData.SetRequest("mission1", PlayerPrefs.GetInt("mission1"));
        apiData.SetRequest("mission2", PlayerPrefs.GetInt("mission2"));
        apiData.SetRequest("mission3", PlayerPrefs.GetInt("mission3"));
        apiData.SetRequest("specialCount", PlayerPrefs.GetInt("specialCount"));
        apiData.SetRequest("continueCount", PlayerPrefs.GetInt("continueCount"));
        // The damage value is read as a float from the reveivedDamageCount key and sent as
        // damageCount.
        apiData.SetRequest("damageCount", PlayerPrefs.GetFloat("reveivedDamageCount"));
        apiData.SetRequest("weaponInfo", PlayerPrefs.GetString("weaponInfo"));
        apiData.SetRequest("enemyInfo", PlayerPrefs.GetString("enemyInfo"));

        //処理後 Web API リクエスト処理を実行するメソッド.
        PostWebRequest(apiData, callback);
    }

    /// <summary>
    /// 終了処理 成功時.
    /// </summary>
    /// <param name="res"></param>
    private void CallbackFinishStage(FinishStageAPIData.Response res)
    {
        if (!res.result)
        {
            return;
        }
        Debug.Log("ステージ終了成功!");
        // ユーザ情報の更新
        commonObjectFind.commonParameters.userData = res.userData;

        // Cleared only after the server accepted the result, so the same result is not sent again
        // on the next launch.
        PlayerPrefs.SetInt("clearFlg", 0);
    }
}

/*
 * Base class for scene scripts. Start caches CommonObjectFind, and PostWebRequest runs
 * APIData.Post as a coroutine with three hooks for maintenance, forced update and connection
 * failure, each of which shows a small popup. Subclasses such as DiaContent and GachaList call
 * base.Start from their own Start, so commonObjectFind is set before they post or show popups.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// シーンの基底クラス
/// 共通オブジェクトの取得と、サーバー通信（バージョン・メンテナンス・通信エラーの処理）を受け持つ
/// </summary>
public abstract class SceneBase : MonoBehaviour
{
    protected CommonObjectFind commonObjectFind;

    protected void Start()
    {
        commonObjectFind = CommonObjectFind.GetCommonObjectFind();
    }

    /// <summary>
    /// シーン開始時の処理
    /// </summary>
    public abstract void StartScene();

    /// <summary>
    /// Web APIリクエストを送り、成功時にcallbackを呼ぶ
    /// </summary>
    public void PostWebRequest<T>(APIData apiData, UnityAction<T> callback)
    {
        // The coroutine belongs to this MonoBehaviour, so it stops if the scene object is
        // destroyed.
        StartCoroutine(apiData.Post<T>(callback, CheckMaintenance, CheckVersion, ShowConnectionError));
    }

    /// <summary>
    /// メンテナンス中ならポップアップを表示してtrueを返す
    /// </summary>
    private bool CheckMaintenance(APIData.BaseResponse res)
    {
        // A null or empty menteEndTime means no maintenance; any other value is shown exactly as
        // given, without parsing.
        if (res == null || string.IsNullOrEmpty(res.menteEndTime))
        {
            return false;
        }
        PopupArgs args = new PopupArgs();
        args.resourcePath = PopupDefine.POPUP_PATH_NORMAL_SMALL;
        args.dicText.Add("Text", "メンテナンス中です。\r\n終了予定：" + res.menteEndTime);
        commonObjectFind.popupManager.DisplayPopup<string>(args);
        return true;
    }

    /// <summary>
    /// アップデートが必要ならポップアップを表示してtrueを返す
    /// </summary>
    private bool CheckVersion(APIData.BaseResponse res)
    {
        // update_version is checked for null before updateFlg is read, so a response without that
        // object counts as needing no update.
        if (res == null || res.update_version == null || !res.update_version.updateFlg)
        {
            return false;
        }
        PopupArgs args = new PopupArgs();
        args.resourcePath = PopupDefine.POPUP_PATH_NORMAL_SMALL;
        args.dicText.Add("Text", "新しいバージョン（" + res.update_version.versionId + "）があります。\r\nアップデートしてください。");
        // Any button kind that closes this popup, OK or CLOSE alike, opens the update URL.
        commonObjectFind.popupManager.DisplayPopup<string>(args, kind => Application.OpenURL(res.update_version.url));
        return true;
    }

    /// <summary>
    /// 通信エラー（タイムアウト）時のポップアップ
    /// </summary>
    private void ShowConnectionError()
    {
        PopupArgs args = new PopupArgs();
        args.resourcePath = PopupDefine.POPUP_PATH_NORMAL_SMALL;
        args.dicText.Add("Text", "通信エラーが発生しました。\r\n通信環境の良い場所で再度お試しください。");
        commonObjectFind.popupManager.DisplayPopup<string>(args);
    }
}

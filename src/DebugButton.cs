/*
 * Runs the debug action chosen by debugKind when its button is tapped. It either wipes all
 * PlayerPrefs locally or posts a debug request that clears a chapter or grants diamonds or coins.
 * Each server action returns silently if no UserID is stored, and otherwise passes a request
 * object and its callback to PostWebRequest. Each callback shows a small common popup on success.
 * On failure it shows a generic error popup, except for two error codes that are passed over with
 * no popup.
 */
using UnityEngine;

public class DebugButton : SceneBase
{
    /// <summary>
    /// Set in the inspector; TapButton switches on it, and NONE or any unmatched value does
    /// nothing.
    /// </summary>
    public DebugButton.DEBUG_KIND debugKind;

	//書き換えるシナリオ/チャプター
	//初期値はジャックス編/チャプター１
	public int scenarioId = 1;
	/// <summary>
	/// Only ChapterClear sends these, and CallbackClearStage reads chapterId again when it builds
	/// its message.
	/// </summary>
	public int chapterId = 1;

	public enum DEBUG_KIND
    {
        NONE = 0,
        
		DELETE_ALL,		//プレイヤーごと、PlayerPrefsのデータを削除する

		CHAPTER_CLEAR,		//指定のチャプターをクリアした状態にする
		GET_DIA,			//ダイヤをたくさん付与する
		GET_COIN,			//コインをたくさん付与する

	}

	public override void StartScene()
	{		
	}

	//タップしたときの挙動
	public void TapButton()
	{
		switch(debugKind)
        {
			case DebugButton.DEBUG_KIND.DELETE_ALL:
				DeleteAll();
			break;

			case DebugButton.DEBUG_KIND.CHAPTER_CLEAR:
				ChapterClear();
			break;
			case DebugButton.DEBUG_KIND.GET_DIA:
				GetDia();
			break;
			case DebugButton.DEBUG_KIND.GET_COIN:
				GetCoin();
			break;


		}
	}

	//プレイヤーのデータごと削除する
	private void DeleteAll()
    {
		// This also removes UserID, so every server action below returns early until a new UserID
		// is stored.
		PlayerPrefs.DeleteAll();

		PopupArgs deleteAllargs = new PopupArgs();
		deleteAllargs.resourcePath = "Popup/Common/Small";
		string allText = string.Empty;
		allText += "PlayerPrefsを全て削除しました。";
		allText += System.Environment.NewLine;
		allText += System.Environment.NewLine;
		allText += "※Prefsの初期値設定を通っていません。再起動しての確認をお勧めします";
		deleteAllargs.dicText.Add("Text", allText);
		CommonObjectFind.GetCommonObjectFind().popupManager.DisplayPopup<string>(deleteAllargs);


	}

	//指定のシナリオ/チャプターをクリアした状態にするAPI
	private void ChapterClear()
	{
		//ユーザーIDがなければ何もしない
		if (PlayerPrefs.GetString("UserID") == string.Empty)
		{
			return;
		}

		var apiData = new DebugClearStageAPIData();	        
		apiData.SetRequest("scenarioId", scenarioId);
		apiData.SetRequest("chapterId", chapterId);

		// The result comes back only through CallbackClearStage; nothing runs here after the post.
		PostWebRequest<DebugClearStageAPIData.Response>(apiData, CallbackClearStage);
	}

	//API ステージクリア処理
	public void CallbackClearStage(DebugClearStageAPIData.Response res)
	{
		PopupArgs args = new PopupArgs();

		if (res.result) {
		
			args.resourcePath = "Popup/Common/Small";

			string text = string.Empty;
			// chapterId is read when the response arrives, not when the request was sent, so a
			// change in between alters the message.
			text += "ジャックス編-チャプター" + chapterId + "を";
			text += System.Environment.NewLine;
			text += "クリアした状態にしました";

			args.dicText.Add("Text", text); 
			CommonObjectFind.GetCommonObjectFind().popupManager.DisplayPopup<string>(args);
			
		}
		else {
			// Failures with EC0201 or EC0501 show nothing; every other failure code shows the
			// generic text.
			if(res.errCode != "EC0201" &&
				res.errCode != "EC0501"
				) {
				args.resourcePath = "Popup/Common/Small";
				args.dicText.Add("Text", "予期せぬエラーが発生しました。とりあえず臨時でメッセージ表示です。");
				commonObjectFind.popupManager.DisplayPopup<string>(args);
			}
		}
		
	}

	//ダイヤを貰えるAPIを通す
	private void GetDia()
	{
		//ユーザーIDがなければ何もしない
		if (PlayerPrefs.GetString("UserID") == string.Empty)
		{
			return;
		}

		var apiData = new DebugGetDiaAPIData();
		PostWebRequest<DebugGetDiaAPIData.Response>(apiData, CallbackGetDia);

	}

	//API ダイヤ付与処理
	public void CallbackGetDia(DebugGetDiaAPIData.Response res)
	{
		PopupArgs args = new PopupArgs();

		if (res.result) {			
			args.resourcePath = "Popup/Common/Small";

			string text = string.Empty;
			// The amount is fixed text and is not read from the response.
			text += "ダイヤを100,000付与しました";

			args.dicText.Add("Text", text);
			CommonObjectFind.GetCommonObjectFind().popupManager.DisplayPopup<string>(args);			
		}
		else {
			if (res.errCode != "EC0201" &&
				res.errCode != "EC0501") {
				args.resourcePath = "Popup/Common/Small";
				args.dicText.Add("Text", "予期せぬエラーが発生しました。とりあえず臨時でメッセージ表示です。");
				commonObjectFind.popupManager.DisplayPopup<string>(args);
			}
		}

	}


	//コインを貰えるAPIを通す
	private void GetCoin()
	{
		//ユーザーIDがなければ何もしない
		if (PlayerPrefs.GetString("UserID") == string.Empty)
		{
			return;
		}

		var apiData = new DebugGetCoinAPIData();
		PostWebRequest<DebugGetCoinAPIData.Response>(apiData, CallbackGetCoin);

	}

	//API コイン付与処理
	public void CallbackGetCoin(DebugGetCoinAPIData.Response res)
	{
		PopupArgs args = new PopupArgs();

		if (res.result) {
			args.resourcePath = "Popup/Common/Small";

			string text = string.Empty;
			// The amount is fixed text and is not read from the response.
			text += "コインを999,999付与しました";

			args.dicText.Add("Text", text);
			CommonObjectFind.GetCommonObjectFind().popupManager.DisplayPopup<string>(args);
		}
		else {
			if (res.errCode != "EC0201" &&
				res.errCode != "EC0501") {
				args.resourcePath = "Popup/Common/Small";
				args.dicText.Add("Text", "予期せぬエラーが発生しました。とりあえず臨時でメッセージ表示です。");
				commonObjectFind.popupManager.DisplayPopup<string>(args);
			}
		}

	}

}

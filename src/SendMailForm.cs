using UnityEngine;

/// <summary>
/// お問い合わせのメールフォームを開く
/// </summary>
public class SendMailForm : MonoBehaviour {

	/** メールフォーム表示処理 */
	public void MailForm(){

		//ユーザーIDを付けてフォームのページを開く
		Application.OpenURL("http://game.example/mailform.html?userId=" + PlayerPrefs.GetString(CommonDefine.PREFS_USER_ID));
	}//MailForm
}

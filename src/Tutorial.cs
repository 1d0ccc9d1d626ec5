/*
 * Closes its own popup on tap, unless common parameters report that touch is blocked or a
 * connection is running.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

	/// <summary>
	/// チュートリアルがタップされた時
	/// </summary>
	public void TapTutorial () {
		if(CommonObjectFind.GetCommonObjectFind().commonParameters.cantTouch ||
			CommonObjectFind.GetCommonObjectFind().commonParameters.isConnecting) {
			return;
		}

		transform.GetComponent<PopupBase> ().ClosePopup ();
	}
}

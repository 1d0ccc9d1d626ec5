using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 表示中のポップアップ
/// </summary>
public class PopupBase : MonoBehaviour
{
    public UnityAction<string> closeAction;

    /// <summary>
    /// ボタンが押された時（kind: "OK", "CANCEL", "DIA", "ADS" など）
    /// </summary>
    public void TapButton(string kind)
    {
        Close(kind);
    }

    /// <summary>
    /// ポップアップを閉じる
    /// </summary>
    public void ClosePopup()
    {
        Close("CLOSE");
    }

    private void Close(string kind)
    {
        // 二重に閉じない
        if (!enabled)
        {
            return;
        }
        CommonObjectFind.GetCommonObjectFind().commonParameters.isDispPopup--;
        Destroy(gameObject);
        enabled = false;
        if (closeAction != null)
        {
            closeAction(kind);
        }
    }
}

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Restore button for gems, which hands the work to DiaContent on the assigned object.
/// </summary>
public class RestoreButton : MonoBehaviour
{
    //課金機能操作対象のスクリプトを保持
    public GameObject diaContentObject;

    // 初期化
    void Start()
    {
#if UNITY_ANDROID
        // The Android build offers no restore: there the button's object is destroyed on its first frame.
        Destroy(gameObject);
#endif
    }

    //***************************************************
    //
    //    復元ボタンタップ処理
    //    （アプリ削除、機種変時ダイヤ復元処理）
    //
    //***************************************************
    public void TapRestoreButton()
    {
        // 操作制限中の場合、処理を行わない
        if ( (CommonObjectFind.GetCommonObjectFind().commonParameters.cantTouch) || (CommonObjectFind.GetCommonObjectFind().commonParameters.isConnecting) )
        {
            // Taps are ignored while touch is locked or a request is in flight.
            return;
        }

        // 復元処理開始
        Debug.Log("復元処理開始");
        diaContentObject.GetComponent<DiaContent>().RestoreProduct();
    }
}

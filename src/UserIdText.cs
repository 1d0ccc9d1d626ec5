/*
 * Shows the stored UserID in a Text and sizes the parent panel to fit it, or hides the parent when
 * no ID is saved.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UserIDを表示する処理.
/// </summary>
public class UserIdText : MonoBehaviour
{

    /// <summary>
    /// 初期化.
    /// </summary>
    private void Start()
    {
        string userId = PlayerPrefs.GetString("UserID");

        // userIDがなければ、IDスペースを非表示にする.
        if (string.IsNullOrEmpty(userId))
        {
            transform.parent.gameObject.SetActive(false);
        }
        // 表示用テキストを更新&背景黒の幅を変更.
        else
        {
            Text textComponent = this.GetComponent<Text>();
            GetComponent<Text>().text = string.IsNullOrEmpty(userId) ? "User ID：" : "User ID：" + userId;
            // Size is half of 105% of the preferred width, e.g. width 200 gives 105, by half the
            // preferred height.
            transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(textComponent.preferredWidth * 1.05f, textComponent.preferredHeight) * 0.5f;
        }
    }

}

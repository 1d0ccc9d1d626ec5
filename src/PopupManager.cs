/*
 * Instantiates a popup prefab under this object and raises it above any open popups. It fills
 * named child Text and Image components and wires the popup's PopupBase so that closing it reports
 * the button kind to the caller. The two shorter overloads forward to the generic one, either with
 * no callback or with a string callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// ポップアップ管理
/// </summary>
public class PopupManager : MonoBehaviour
{
    public void DisplayPopup<T>(PopupArgs args)
    {
        DisplayPopup<T>(args, null);
    }

    public void DisplayPopup(PopupArgs args, UnityAction<string> callback)
    {
        DisplayPopup<string>(args, callback);
    }

    /// <summary>
    /// ポップアップを表示し、閉じたボタンの種類をcallbackに渡す
    /// </summary>
    public void DisplayPopup<T>(PopupArgs args, UnityAction<T> callback)
    {
        // CommonParameters is expected on this same object; GameHost adds both components to
        // CommonObject.
        CommonParameters commonParameters = GetComponent<CommonParameters>();

        GameObject popup = Instantiate(Resources.Load<GameObject>(args.resourcePath), transform);

        // 他のポップアップより前面に表示
        Canvas canvas = popup.GetComponent<Canvas>();
        if (canvas == null)
        {
            canvas = popup.AddComponent<Canvas>();
        }
        // The counter goes up before it is used, so with popupSortOrder 100 the first open popup
        // gets 101 and a second one 102. PopupBase.Close lowers the counter again.
        commonParameters.isDispPopup++;
        canvas.sortingOrder = commonParameters.popupSortOrder + commonParameters.isDispPopup;

        // テキスト・画像の設定
        foreach (var pair in args.dicText)
        {
            Transform child = popup.transform.Find(pair.Key);
            // Keys with no matching child, or whose child has no Text, are skipped without error.
            if (child != null && child.GetComponent<Text>() != null)
            {
                child.GetComponent<Text>().text = pair.Value;
            }
        }
        foreach (var pair in args.dicSprite)
        {
            Transform child = popup.transform.Find(pair.Key);
            if (child != null && child.GetComponent<Image>() != null)
            {
                child.GetComponent<Image>().sprite = pair.Value;
            }
        }

        PopupBase popupBase = popup.GetComponent<PopupBase>();
        if (popupBase == null)
        {
            popupBase = popup.AddComponent<PopupBase>();
        }
        if (callback != null)
        {
            // PopupBase passes a string, which is boxed and cast to T. This holds when T is
            // string, as in the overloads here; an unrelated T throws when the popup closes.
            popupBase.closeAction = kind => callback((T)(object)kind);
        }
    }
}

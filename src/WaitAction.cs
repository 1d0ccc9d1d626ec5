/*
 * Shows or hides the waiting display by toggling a Canvas on this object. Awake finds or adds that
 * canvas and hides it, so Awake must run before either method.
 */
using UnityEngine;

/// <summary>
/// 「通信中」「読み込み中」の表示
/// </summary>
public class WaitAction : MonoBehaviour
{
    private Canvas canvas;

    void Awake()
    {
        canvas = GetComponent<Canvas>();
        if (canvas == null)
        {
            canvas = gameObject.AddComponent<Canvas>();
        }
        canvas.enabled = false;
    }

    public void DisplayConnectingAPI()
    {
        canvas.enabled = true;
    }

    public void DeleteConnectingAPI()
    {
        canvas.enabled = false;
    }
}

/*
 * On start, sets this Text's RectTransform height to its preferred height times the object's local
 * x scale and keeps the width.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdjustTextSize : MonoBehaviour
{
    void Start()
    {
        Text text = GetComponent<Text>();
        text.rectTransform.sizeDelta = new Vector2(
            text.rectTransform.sizeDelta.x,
            text.preferredHeight * transform.localScale.x
        );
    }
}

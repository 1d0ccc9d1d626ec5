/*
 * On start, scrolls the attached ScrollRect to its top, since vertical position 1 is the top.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ShopScrollview : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
    }
}

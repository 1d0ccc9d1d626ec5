/*
 * Start fills eight Text labels with StringDefine constants. It finds each object by its exact
 * name through GameObject.Find, so renaming an object in the scene makes Find return null and the
 * GetComponent call throw.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class MenuWeaponBuy : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // 表示文言設定
        GameObject.Find("GUN_HITPOINT_LABEL").GetComponent<Text>().text = StringDefine.GUN_HITPOINT_LABEL;
        GameObject.Find("GUN_COST_LABEL").GetComponent<Text>().text = StringDefine.GUN_COST_LABEL;
        GameObject.Find("GUN_ATTACK_LABEL").GetComponent<Text>().text = StringDefine.GUN_ATTACK_LABEL;
        GameObject.Find("GUN_THROUGH_LABEL").GetComponent<Text>().text = StringDefine.GUN_THROUGH_LABEL;
        GameObject.Find("GUN_COOLTIME_LABEL").GetComponent<Text>().text = StringDefine.GUN_COOLTIME_LABEL;
        GameObject.Find("GUN_RANGEDISTANCE_LABEL").GetComponent<Text>().text = StringDefine.GUN_RANGEDISTANCE_LABEL;
        GameObject.Find("GUN_LOADINGSPEED_LABEL").GetComponent<Text>().text = StringDefine.GUN_LOADINGSPEED_LABEL;
        // The label object and constant names are spelled UNLOOK, and they must match the scene as
        // written.
        GameObject.Find("GUN_UNLOOK_NUM_LABEL").GetComponent<Text>().text = StringDefine.GUN_UNLOOK_NUM_LABEL;
    }
}

/*
 * Fills one equipment frame from a slot of the current loadout. UpdateWeaponIcon looks up the
 * slot's weapon id in the master data and in the player's owned weapons. It then sets the frame
 * sprite, image, name, level, kind label and rounded stat values. An empty slot hides every child.
 * Lock marks the frame as unusable, so WeaponEditButton skips it when reassigning slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 武器編成表示の編成中一覧表のスクリプト
/// </summary>
public class WeaponEditItem : MonoBehaviour
{
    /// <summary>
    /// Child names, and slash-separated paths to nested children, passed to Transform.Find.
    /// </summary>
    private const string WEAPON_NAME = "WeaponName";
    private const string WEAPON_IMAGE = "WeaponImage";
    private const string WEAPON_LEVEL_TEXT = "WeaponLevelText";
    private const string WEAPON_EXLEVEL_TEXT = "WeaponExLevelText";
    private const string WEAPON_KIND = "WeaponKind";
    private const string WEAPON_COST = "WeaponCost";
    private const string WEAPON_HITPOINT_VALUE = "WeaponHitpoint/WeaponHitPointValue";
    private const string WEAPON_ATTACK_VALUE = "WeaponAttack/WeaponAttackValue";
    private const string WEAPON_LOADINGSPEED_VALUE = "WeaponLoadingspeed/WeaponLoadingspeedValue";
    private const string WEAPON_COST_VALUE = "WeaponCost/WeaponCostValue";
    private const string WEAPON_COOLTIME_VALUE = "WeaponCoolTime/WeaponCoolTimeValue";
    private const string WEAPON_THROUGH_VALUE = "WeaponThrough/WeaponThroughValue";
    private const string WEAPON_RANGEDISTANCE_VALUE = "WeaponRangedistance/WeaponRangedistanceValue";
    
    /// <summary>
    /// Set only by Lock; WeaponEditButton.ChangeWeaponEdit skips frames where it is true.
    /// </summary>
    public bool lockFlag;
    public int editDetailIndex;
    /// <summary>
    /// Frame backgrounds indexed by slot; a slot with no matching sprite keeps its current
    /// background.
    /// </summary>
    public List<Sprite> frameSprites = new List<Sprite>();
    /// <summary>
    /// Multipliers applied to the weapon image's base scale for kind ids "1" and "2".
    /// </summary>
    private float handgunSize = 0.4f;
    private float magnumSize = 0.5f;
    /// <summary>
    /// Scale of the weapon image captured on the first filled update; every later update starts
    /// from it.
    /// </summary>
    private Vector3 weaponImageBaseScale;
    private bool isWeaponImageBaseScaleSaved;
    
    public void UpdateWeaponIcon(int i)
    {
        var mstData = CommonObjectFind.GetCommonObjectFind().mstData;
        if (mstData == null)
        {
            Debug.LogError("エラー：マスタデータが見つかりませんでした");
            //取得できなかったので何もしないで終わる
            return;
        }

        var weaponIdAry = CommonFunction.GetWeaponEdit();
        // Stored before the checks below, so it records the slot even when the frame ends up
        // hidden.
        editDetailIndex = i;
        Debug.Log("インデックス:" + i + ", 武器ID:" + weaponIdAry[i]);

        //背景フレーム更新
        if (i >= 0 && i < frameSprites.Count)
        {
            gameObject.GetComponent<Image>().sprite = frameSprites[i];
        }

        // "-1" marks an empty slot; hiding all children leaves only the frame background.
        if (weaponIdAry[editDetailIndex] == "-1")
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }
            //処理終了
            return;
        }

        if(weaponIdAry.Length <= editDetailIndex)
        {
            Debug.LogError("エラー：編成番号が編成最大数をこえています");
            return;
        }

        var mstInfo = mstData.mstWeapon.Find(data => data.weaponId == weaponIdAry[editDetailIndex]);
        var userInfo = CommonObjectFind.GetCommonObjectFind().commonParameters.userWeapon.Find(data => data.weaponId == weaponIdAry[editDetailIndex]);

        // Hides the image, name, level, ex level, kind and cost children, but leaves the other
        // stat children as they were.
        if (mstInfo == null)
        {
            Debug.LogError("エラー：マスタに存在していない武器を編成しています");
            transform.Find(WEAPON_IMAGE).gameObject.SetActive(false);
            transform.Find(WEAPON_NAME).gameObject.SetActive(false);
            transform.Find(WEAPON_LEVEL_TEXT).gameObject.SetActive(false);
            transform.Find(WEAPON_EXLEVEL_TEXT).gameObject.SetActive(false);
            transform.Find(WEAPON_KIND).gameObject.SetActive(false);
            transform.Find(WEAPON_COST).gameObject.SetActive(false);
            //処理終了
            return;
        }

        var weaponImage = transform.Find(WEAPON_IMAGE);
        weaponImage.gameObject.SetActive(true);
        Sprite sprite = Resources.Load<Sprite>("Weapon/" + weaponIdAry[editDetailIndex]);
        weaponImage.GetComponent<Image>().sprite = sprite;

        var weaponName = transform.Find(WEAPON_NAME);
        weaponName.gameObject.SetActive(true);
        weaponName.GetComponent<Text>().text = mstInfo.weaponName;

        var weaponLevel = transform.Find(WEAPON_LEVEL_TEXT);
        weaponLevel.gameObject.SetActive(true);
        // The level comes from the owned record; name, kind and range come from master data.
        weaponLevel.GetComponent<Text>().text = userInfo.level.ToString();

        var weaponExLevel = transform.Find(WEAPON_EXLEVEL_TEXT);
        weaponExLevel.gameObject.SetActive(true);

        // An ex level of 3 shows as "+3"; zero or less leaves the text blank.
        if (userInfo.exLevel > 0)
        {
            weaponExLevel.GetComponent<Text>().text = "+" + userInfo.exLevel.ToString(); 
        }
        else
        {
            weaponExLevel.GetComponent<Text>().text = string.Empty;
        }

        var weaponKind = transform.Find(WEAPON_KIND);
        weaponKind.gameObject.SetActive(true);
        weaponKind.GetComponent<Text>().text = GetWeaponKindName(mstInfo.weaponKindId);
        // Without the reset to the saved base, each refresh of a handgun would multiply the scale
        // by 0.4 again. With the reset, a base of 1 gives 0.4 every time.
        if (!isWeaponImageBaseScaleSaved)
        {
            weaponImageBaseScale = weaponImage.localScale;
            isWeaponImageBaseScaleSaved = true;
        }
        weaponImage.localScale = weaponImageBaseScale;
        if (mstInfo.weaponKindId == "1")
        {
            transform.Find(WEAPON_IMAGE).localScale *= handgunSize;
        }
        if (mstInfo.weaponKindId == "2")
        {
            transform.Find(WEAPON_IMAGE).localScale *= magnumSize;
        }

        var weaponCost = transform.Find(WEAPON_COST);
        weaponCost.gameObject.SetActive(true);

        // 数値更新
        int cost;
        float coolTime;
        CommonFunction.GetWeaponCostAndCoolTime_ByWeaponExLevel(mstInfo, userInfo, out cost, out coolTime, 0);
        float hitPoint, attack, loadingSpeed;
        CommonFunction.GetSoldierParameter_ByWeaponLevel(mstInfo, userInfo, out hitPoint, out attack, out loadingSpeed, 0);

        // Hit point and attack are rounded up to whole numbers.
        var hitPointWithCeil = Mathf.CeilToInt(hitPoint).ToString();
        var attackWithCeil = Mathf.CeilToInt(attack).ToString();
        var costValue = cost.ToString();
        // Rounds up to one decimal: a cool time of 2.34 becomes 23.4, rounds up to 24 and shows as
        // "2.4". Loading speed and range use the same rule.
        var coolTimeFloat = ((Mathf.CeilToInt(coolTime * 10) * 1.0f/10)).ToString("F1");
        var loadingSpeedFloat = ((Mathf.CeilToInt(loadingSpeed * 10) * 1.0f/10)).ToString("F1");
        var rangeFloat = ((Mathf.CeilToInt(mstInfo.range * 10) * 1.0f/10)).ToString("F1");
        var throughCount = mstInfo.throughCount.ToString();

        var weaponCostValue = transform.Find(WEAPON_COST_VALUE);
        weaponCostValue.GetComponent<Text>().text = costValue;
        var weaponHitPointValue = transform.Find(WEAPON_HITPOINT_VALUE);
        weaponHitPointValue.GetComponent<Text>().text = hitPointWithCeil;    
        var weaponAttackValue = transform.Find(WEAPON_ATTACK_VALUE);
        weaponAttackValue.GetComponent<Text>().text = attackWithCeil;   
        var weaponLoadingspeedValue = transform.Find(WEAPON_LOADINGSPEED_VALUE);
        weaponLoadingspeedValue.GetComponent<Text>().text = loadingSpeedFloat;   
        var weaponCoolTimeValue = transform.Find(WEAPON_COOLTIME_VALUE);
        weaponCoolTimeValue.GetComponent<Text>().text = coolTimeFloat;   
        var weaponThroughValue = transform.Find(WEAPON_THROUGH_VALUE);
        weaponThroughValue.GetComponent<Text>().text = throughCount;   
        var weaponRangeValue = transform.Find(WEAPON_RANGEDISTANCE_VALUE);
        weaponRangeValue.GetComponent<Text>().text = rangeFloat;   
        // Renames the frame's GameObject to the weapon id shown in it.
        this.name = mstInfo.weaponId;
    }

    /// <summary>
    /// 武器種別IDから武器種別名を取得
    /// </summary>
    /// <param name="weaponKindId">武器種別ID</param>
    private string GetWeaponKindName(string weaponKindId)
    {
        // Kind "1" and any unknown id fall to the default "HG".
        switch(weaponKindId)
        {
            case "2":
                return "M";
            case "3":
                return "SMG";
            case "4":
                return "AR";
            case "5":
                return "SR";
            case "6":
                return "SG";
            default:
                return "HG";
        }
    }

    /// <summary>
    /// Hides the weapon children and shows the lock icon. Nothing here clears lockFlag once it is
    /// set.
    /// </summary>
    public void Lock()
    {
        lockFlag = true;
        transform.Find(WEAPON_IMAGE).gameObject.SetActive(false);
        transform.Find(WEAPON_NAME).gameObject.SetActive(false);
        transform.Find(WEAPON_LEVEL_TEXT).gameObject.SetActive(false);
        transform.Find(WEAPON_KIND).gameObject.SetActive(false);
        transform.Find(WEAPON_COST).gameObject.SetActive(false);
        transform.Find("LockIcon").gameObject.SetActive(true);
    }
}

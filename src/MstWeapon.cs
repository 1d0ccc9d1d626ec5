/// <summary>
/// 武器マスターデータ
/// </summary>
[System.Serializable]
public class MstWeapon
{
    /// <summary>
    /// 先頭2桁が武器種別（01:HG 02:M 03:SMG 04:AR 05:SR 06:SG）
    /// </summary>
    public string weaponId = string.Empty;
    /// <summary>
    /// weaponKindId is stored as its own field, apart from weaponId's prefix.
    /// </summary>
    public string weaponKindId = string.Empty;
    public string weaponName = string.Empty;
    /// <summary>
    /// Unlike MstCharacter, whose stats are rank letters resolved through MstParameter, a weapon's
    /// stats are stored here directly as numbers.
    /// </summary>
    public float hp;
    public float attack;
    public float range;
    public float moveSpeed;
    public float attackInterval;
    public float reloadInterval;
    public int attackCount;
    public float bulletSpeed;
    public int throughCount;
    public int cost;
    public float coolTime;
    /// <summary>
    /// ショットガンの弾の広がる角度と1回の弾数
    /// </summary>
    public float shotAngle;
    public int attackBulletCount;
    /// <summary>
    /// 兵士プレハブ・アニメーター・弾・SEの名前
    /// </summary>
    public string attackKind = string.Empty;
    public string animatorId = string.Empty;
    public string bulletKind = string.Empty;
    public string bulletSound = string.Empty;
    /// <summary>
    /// 1はキャラクター専用武器（編成・強化の一覧に出さない）
    /// </summary>
    public int charaWeaponFlg;
    /// <summary>
    /// This is the same maxLevel/levelUpTblId pair as in MstCharacterReinforce. levelUpTblId
    /// selects the MstLevelUp rows whose needCoin gives the cost at each nowLevel.
    /// </summary>
    public int maxLevel;
    public string levelUpTblId = string.Empty;
}

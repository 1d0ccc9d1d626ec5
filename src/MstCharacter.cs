/// <summary>
/// キャラクターマスターデータ
/// </summary>
[System.Serializable]
public class MstCharacter
{
    /// <summary>
    /// ParameterGridLayout.GetParameter finds the row by this ID to read its rank letters.
    /// </summary>
    public string characterId = string.Empty;
    /// <summary>
    /// 各パラメータはランク（"A"、"B"、"C"）で、値はMstParameterのランクと強化レベルの行から取る
    /// </summary>
    public string hp = string.Empty;
    /// <summary>
    /// Each rank field maps to one REINFORCE_ID case in ParameterGridLayout.GetParameter. A
    /// reinforceId with no case there leaves the rank as an empty string for the MstParameter
    /// lookup.
    /// </summary>
    public string costRecovery = string.Empty;
    public string maxCost = string.Empty;
    public string deadlyPower = string.Empty;
    public string deadlyTime = string.Empty;
    public string attack = string.Empty;
    public string moveSpeed = string.Empty;
    public string range = string.Empty;
    public string attackInterval = string.Empty;
    public string reloadInterval = string.Empty;
    public string attackCount = string.Empty;
    /// <summary>
    /// bulletSpeed is read for REINFORCE_ID_ATTACK_BULLET_SPEED.
    /// </summary>
    public string bulletSpeed = string.Empty;
    /// <summary>
    /// 1が通常弾、2が必殺技の弾（プレハブ名・SE名）
    /// </summary>
    public string bulletKind1 = string.Empty;
    public string bulletKind2 = string.Empty;
    public string bulletSound1 = string.Empty;
    public string bulletSound2 = string.Empty;
}

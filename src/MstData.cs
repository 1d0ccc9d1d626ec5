/*
 * Loads every master table in Awake from Resources/Master, one JSON text asset per row type named
 * after that type, and exposes each one as a public list that the rest of the game searches with
 * Find. Because Awake fills the lists, lookups made later from Start methods find data. The
 * thirteen loads run in sequence, so an exception in one stops those after it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マスターデータ（CommonObjectにアタッチ）
/// Awakeで Resources/Master/行クラス名.json（{"rows":[...]}）を読み込む
/// </summary>
public class MstData : MonoBehaviour
{
    public List<MstCharacter> mstCharacter;
    public List<MstCharacterReinforce> mstCharacterReinforce;
    public List<MstCharaPictureBook> mstCharaPictureBook;
    public List<MstEnemy> mstEnemy;
    public List<MstEnemyBoss> mstEnemyBoss;
    public List<MstLevelUp> mstLevelUp;
    public List<MstParameter> mstParameter;
    public List<MstScenario> mstScenario;
    public List<MstStage> mstStage;
    public List<MstStageEnemy> mstStageEnemy;
    public List<MstWeapon> mstWeapon;
    public List<MstWeaponPictureBook> mstWeaponPictureBook;
    public List<MstWeaponSuicideAttack> mstWeaponSuicideAttack;

    void Awake()
    {
        mstCharacter = Load<MstCharacter>();
        mstCharacterReinforce = Load<MstCharacterReinforce>();
        mstCharaPictureBook = Load<MstCharaPictureBook>();
        mstEnemy = Load<MstEnemy>();
        mstEnemyBoss = Load<MstEnemyBoss>();
        mstLevelUp = Load<MstLevelUp>();
        mstParameter = Load<MstParameter>();
        mstScenario = Load<MstScenario>();
        mstStage = Load<MstStage>();
        mstStageEnemy = Load<MstStageEnemy>();
        mstWeapon = Load<MstWeapon>();
        mstWeaponPictureBook = Load<MstWeaponPictureBook>();
        mstWeaponSuicideAttack = Load<MstWeaponSuicideAttack>();
    }

    private static List<T> Load<T>()
    {
        // If no such asset exists, Resources.Load returns null and reading .text throws.
        TextAsset textAsset = Resources.Load<TextAsset>("Master/" + typeof(T).Name);
        // JsonUtility cannot parse a top-level JSON array, so each file wraps its rows in an
        // object that Rows<T> unwraps.
        return JsonUtility.FromJson<Rows<T>>(textAsset.text).rows;
    }

    /// <summary>
    /// JSONファイルの形
    /// </summary>
    [System.Serializable]
    private class Rows<T>
    {
        /// <summary>
        /// The field must stay named rows to match the JSON key, because JsonUtility maps public
        /// fields by name.
        /// </summary>
        public List<T> rows;
    }
}

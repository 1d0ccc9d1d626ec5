/*
 * Reports a finished stage to the server as action 12 and receives the user's updated data. The
 * constants are the form field names callers pass to SetRequest. CreateArgsWeaponInfo and
 * CreateArgsEnemyInfo pack per-weapon and per-enemy counts, taken from GameWeaponInfo and
 * GameEnemyInfo, into single text fields, skipping entries whose ID is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class FinishStageAPIData : APIData
{
    public const string ARGS_CLEAR_FLG = "clearFlg";
    public const string ARGS_MISSION_1 = "mission1";
    public const string ARGS_MISSION_2 = "mission2";
    public const string ARGS_MISSION_3 = "mission3";
    public const string ARGS_SPECIAL_COUNT = "specialCount";
    public const string ARGS_CONTINUE_COUNT = "continueCount";
    public const string ARGS_REVEIVED_DAMAGE_COUNT = "damageCount";
    public const string ARGS_WEAPON_INFO = "weaponInfo";
    public const string ARGS_ENEMY_INFO = "enemyInfo";
    public const string ARGS_WEAPON_1_INFO = "weapon1Info";
    public const string ARGS_WEAPON_2_INFO = "weapon2Info";
    public const string ARGS_WEAPON_3_INFO = "weapon3Info";
    public const string ARGS_WEAPON_4_INFO = "weapon4Info";
    public const string ARGS_WEAPON_5_INFO = "weapon5Info";
    public const string ARGS_WEAPON_6_INFO = "weapon6Info";
    public const string ARGS_WEAPON_7_INFO = "weapon7Info";
    public const string ARGS_WEAPON_8_INFO = "weapon8Info";
    public const string ARGS_WEAPON_9_INFO = "weapon9Info";
    public const string ARGS_WEAPON_10_INFO = "weapon10Info";
    public const string ARGS_ADS_FLG = "adsFlg";
    protected override int actionId()
    {
        return 12;
    }

    /// <summary>
    /// 武器ごとの撃破数と強化数 情報を作成
    /// </summary>
    /// <param name="gameWeaponInfos"></param>
    /// <returns></returns>
    public static string CreateArgsWeaponInfo(List<GameWeaponInfo> gameWeaponInfos)
    {
        string weaponInfoStr = string.Empty;
        foreach (var gameWeaponInfo in gameWeaponInfos)
        {
            if (gameWeaponInfo.weaponId == string.Empty)
            {
                continue;
            }
            // The separator goes before each kept record except the first, so the result has no
            // leading or trailing "|".
            if (weaponInfoStr != string.Empty)
            {
                weaponInfoStr += "|";
            }
            weaponInfoStr += gameWeaponInfo.weaponId;
            weaponInfoStr += ",";
            weaponInfoStr += gameWeaponInfo.defeatedEnemyCount.ToString();
            weaponInfoStr += ",";
            weaponInfoStr += gameWeaponInfo.levelUpCount.ToString();
            weaponInfoStr += ",";
            weaponInfoStr += gameWeaponInfo.destroyedCount.ToString();
        }

        return weaponInfoStr;
    }

    /// <summary>
    /// 敵ごとの撃破数の情報を作成
    /// </summary>
    /// <param name="gameEnemyInfos"></param>
    /// <returns></returns>
    public static string CreateArgsEnemyInfo(List<GameEnemyInfo> gameEnemyInfos)
    {
        string enemyInfoStr = string.Empty;
        foreach(var gameEnemyInfo in gameEnemyInfos)
        {
            if(gameEnemyInfo.enemyId == string.Empty)
            {
                continue;
            }
            if(enemyInfoStr != string.Empty)
            {
                enemyInfoStr += "|";
            }
            enemyInfoStr += gameEnemyInfo.enemyId;
            enemyInfoStr += ",";
            enemyInfoStr += gameEnemyInfo.defeatedCount.ToString();
        }

        return enemyInfoStr;
    }

    /// <summary>
    /// Carries the same user data fields as the action 1 and action 2 replies, so a caller can
    /// refresh all of its local state.
    /// </summary>
    public class Response : BaseResponse
    {
        public TblUser userData;
        public TblWeaponPossession[] userWeapon;
        public TblStage[] userStage;
        public TblCharaPossession[] userCharaPossession;
        public TblCharaReinforce[] userCharaReinforce;
        public TblDefeatedEnemy[] userEnemy;
    }

    //API用　ステージで倒した武器ごとの情報
    public class GameWeaponInfo
    {
        /// <summary>
        /// Counts for one weapon in a stage; CreateArgsWeaponInfo writes the four fields in
        /// declaration order.
        /// </summary>
        public string weaponId = string.Empty;
        public int defeatedEnemyCount = 0;
        public int levelUpCount = 0;
        //退場数
        public int destroyedCount = 0;

        public GameWeaponInfo(string weaponId, int defeatedEnemyCount, int levelUpCount, int destroyedCount)
        {
            this.weaponId = weaponId;
            this.defeatedEnemyCount = defeatedEnemyCount;
            this.levelUpCount = levelUpCount;
            this.destroyedCount = destroyedCount;
        }
    }

    //API用　ステージで倒した敵ごとの情報
    public class GameEnemyInfo
    {
        /// <summary>
        /// Counts for one enemy type; an empty enemyId makes CreateArgsEnemyInfo drop the entry.
        /// </summary>
        public string enemyId = string.Empty;
        public int defeatedCount = 0;

        public GameEnemyInfo(string enemyId, int defeatedCount)
        {
            this.enemyId = enemyId;
            this.defeatedCount = defeatedCount;
        }
    }
}

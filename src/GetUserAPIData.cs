/*
 * Fetches the stored user's data as action 2, sending only the identity, version and OS fields the
 * base constructor adds; the reply has the same fields as AddUserAPIData's.
 */
using UnityEngine;

/// <summary>
/// ユーザー情報　取得API
/// user_idを取得する際のみにしか使わない想定
/// </summary>
public class GetUserAPIData : APIData
{
    protected override int actionId()
    {
        return 2;
    }

    public class Response : BaseResponse
    {
        public TblUser userData;
        public TblWeaponPossession[] userWeapon;
        public TblCharaPossession[] userCharaPossession;
        public TblCharaReinforce[] userCharaReinforce;
        public TblStage[] userStage;
        public TblDefeatedEnemy[] userEnemy;
    }
}

/*
 * Registers a new user as action 1, the one request without stored identity, version or OS fields;
 * the reply carries full user data.
 */
using UnityEngine;

public class AddUserAPIData : APIData
{
    protected override int actionId()
    {
        return 1;
    }

    public class Response:BaseResponse{

        public TblUser userData;
        public TblWeaponPossession[] userWeapon;
        public TblCharaPossession[] userCharaPossession;
        public TblCharaReinforce[] userCharaReinforce;
        public TblStage[] userStage;
        public TblDefeatedEnemy[] userEnemy;
    }
}

/*
 * Fires attackBulletCount bullets per shot in a fan. Each bullet's Z rotation steps up by the
 * angle share that SetParameter derives from the weapon's spread.
 */
using UnityEngine;

public class GameSoldierShotgun : GameSoldier
{

    internal override void CreateBullet()
    {
        gameScene.seManager.PlaySe(seShot);
        for (int i = 0; i < mstWeapon.attackBulletCount; i++)
        {
            GameObject gameObject = Instantiate(gameObjectBullet, shotPoint.transform.position,
                                                                                                    Quaternion.Euler(0f, 0f, firstShotAngle + shotAngleChild * i));
            gameScene.SetDrawingOrder(gameObject, transform.position.z);
            GameBullet gameBullet = gameObject.GetComponent<GameBullet>();
            SetBulletParameter(gameBullet);
        }
    }

    float shotAngleChild;
    float firstShotAngle;

    public override void SetParameter(MstWeapon mstWeapon,TblWeaponPossession tblWeaponPossession)
    {
        base.SetParameter(mstWeapon, tblWeaponPossession);
        // Example: shotAngle 30 with 3 bullets gives a step of 10 and a start of (180-30)/2-90 =
        // -15, so the bullets fly at -15, -5 and 5 degrees.
        shotAngleChild = mstWeapon.shotAngle / mstWeapon.attackBulletCount;
        firstShotAngle = (180-mstWeapon.shotAngle) / 2 - 90;
    }

}

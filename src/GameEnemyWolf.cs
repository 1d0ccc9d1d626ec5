/*
 * Melee enemy whose attack works like the base version, plus an attack sound on each spawned
 * hitbox.
 */
using UnityEngine;

public class GameEnemyWolf : GameEnemyBase
{

    internal override void Attack()
    {
        timeForAttack += Time.deltaTime;
        if (timeForAttack >= attackInterval)
        {
            gameScene.seManager.PlaySe(audioClipAttack);

            // The hitbox is drawn at the wolf's depth, carries its attack value and disappears
            // after attackDuration seconds.
            GameObject effect = Instantiate(gameObjectAttackEffect, shotPoint.transform.position, Quaternion.identity);
            gameScene.SetDrawingOrder(effect, transform.position.z);
            GameEnemyAttack gameEnemyAttack = effect.GetComponent<GameEnemyAttack>();
            gameEnemyAttack.damageVolume = attack;
            gameEnemyAttack.duration = attackDuration;
            timeForAttack = 0f;
        }

        ShotRangeCheck();
    }

}

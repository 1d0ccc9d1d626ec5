/*
 * Enemy that fires bursts of bullets through a pausable coroutine; isAttack keeps it in the Attack
 * state until a burst ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameEnemySoldier : GameEnemyBase
{

    int shotCount = 10;
    float shotInterval = 0.1f;

    internal override void Attack()
    {
        if (isAttack)
        {
            return;
        }

        timeForAttack += Time.deltaTime;
        if (timeForAttack >= attackInterval)
        {
            // The timer resets both here and after the burst, so the next burst comes
            // attackInterval seconds after the previous one ends.
            timeForAttack = 0f;
            StartCoroutine(CoroutineCanPause(Shot()));
        }

        ShotRangeCheck();
    }

    IEnumerator Shot()
    {
        isAttack = true;
        for (int i = 0; i < shotCount; i++)
        {
            gameScene.seManager.PlaySe(audioClipAttack);
            // Each of the 10 shots moves 0.9 per frame, reaches twice the soldier's range and hits
            // a single target; shots are 0.1 seconds apart.
            CreateBullet(gameObjectAttackEffect, shotPoint.transform.position, attack, 0.9f, range * 2, 1);
            yield return new WaitForSeconds(shotInterval);
        }
        timeForAttack = 0f;
        isAttack = false;
    }

}

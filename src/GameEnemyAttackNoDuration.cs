/*
 * Enemy hitbox that never expires by itself: the empty Update replaces the base duration timer, so
 * something else has to destroy it.
 */
using UnityEngine;

public class GameEnemyAttackNoDuration : GameEnemyAttack
{
    internal override void Update()
    {

    }
}

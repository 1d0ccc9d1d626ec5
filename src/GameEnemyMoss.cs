/*
 * Hovering enemy that attacks by ramming: during the Attack state a coroutine dashes it forward
 * and back while a hitbox object on it deals the damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameEnemyMoss : GameEnemyBase
{

    /// <summary>
    /// A hitbox assigned from outside; BodyAttack writes its damage, pierce count and tag before
    /// each dash.
    /// </summary>
    public GameEnemyAttack gameEnemyAttack;

    float initialY;

    internal override void Initialize()
    {
        base.Initialize();
        initialY = transform.position.y;
    }

    internal override void Attack()
    {
        // While a dash runs, range checks and bobbing are skipped so they do not fight the
        // coroutine over position and state.
        if (isAttack)
        {
            return;
        }

        timeForAttack += Time.deltaTime;

        if (timeForAttack >= attackInterval)
        {
            // StartCoroutine runs BodyAttack up to its first yield at once, so isAttack is already
            // true on the next frame and a second dash cannot start.
            StartCoroutine(CoroutineCanPause(BodyAttack()));
        }

        ShotRangeCheck();
        UpDown();
    }

    internal override void Move()
    {
        base.Move();

        UpDown();
    }

    void UpDown()
    {
        // This uses the global Time.frameCount, so all moss enemies bob in phase, between initialY
        // and initialY + 0.4.
        Vector3 position = new Vector3(transform.position.x, Mathf.Sin(Time.frameCount * 0.02f) * 0.2f + (initialY + 0.2f), transform.position.z);
        transform.position = position;
    }

    IEnumerator BodyAttack()
    {
        isAttack = true;
        gameEnemyAttack.damageVolume = attack;
        gameEnemyAttack.throughCount = 10;
        gameEnemyAttack.tag = GameDefine.TAG_GAME_ENEMY_ATTACK;

        animator.Play("Attack0");
        var position = this.transform.position;

        gameScene.seManager.PlaySe(audioClipAttack);
        // The dash goes range + 2 units left in 0.1 steps, rising 0.01 per step, then returns in
        // matching steps. For example, range 3 gives 50 steps out, rising 0.5.
        while (this.transform.position.x > position.x - range - 2f)
        {
            this.transform.position += Vector3.left * 0.1f;
            this.transform.position += Vector3.up * 0.01f;
            yield return new WaitForSeconds(0.01f);
        }

        animator.Play("Attack1");
        gameScene.seManager.PlaySe(audioClipAttack);
        while (this.transform.position.x < position.x)
        {
            this.transform.position += Vector3.right * 0.1f;
            this.transform.position += Vector3.down * 0.01f;
            yield return new WaitForSeconds(0.01f);
        }

        // Snapping to the start point removes any overshoot from the fixed 0.1 steps.
        this.transform.position = position;

        animator.Play(GameDefine.STATE_ENEMY.StateAttack.ToString());
        timeForAttack = 0f;
        isAttack = false;
    }

}

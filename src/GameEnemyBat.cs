/*
 * Flying enemy that bobs up and down while it moves or attacks, and fires bullets whose angle
 * depends on how high it is.
 */
using UnityEngine;

public class GameEnemyBat : GameEnemyBase
{

    float initialY;

    float frameCount;

    internal override void Initialize()
    {
        base.Initialize();
        // The bob is measured from the spawn height recorded here.
        initialY = transform.position.y;
    }

    internal override void Attack()
    {
        timeForAttack += Time.deltaTime;
        if (timeForAttack >= attackInterval)
        {
            gameScene.seManager.PlaySe(audioClipAttack);

            GameObject attackEffect = Instantiate(gameObjectAttackEffect, shotPoint.transform.position, Quaternion.identity);

            // In the top quarter of the bob (more than 1.5 above initialY, where the peak is 2),
            // the bullet is tilted by 10 degrees.
            if (transform.position.y > initialY + 1.5)
            {
                attackEffect.transform.rotation = Quaternion.Euler(0, 0, 10);
            }

            gameScene.SetDrawingOrder(attackEffect, transform.position.z);
            GameEnemyBullet enemyBullet = attackEffect.GetComponent<GameEnemyBullet>();
            enemyBullet.damageVolume = attack;
            // The bullet travels twice the bat's per-frame speed and flies one unit beyond the
            // bat's range before it is destroyed.
            enemyBullet.speed = moveSpeed * 2;
            enemyBullet.throughCount = 1;
            enemyBullet.range = range + 1.0f;
            timeForAttack = 0f;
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
        frameCount++;
        // At 18000 the counter steps back one whole sine period (100π frames), so the bob goes on
        // smoothly and the counter stays in a float range where adding 1 is exact.
        if (frameCount >= 18000)
        {
            frameCount -= 100 * Mathf.PI;
        }
        // Sine plus 1 keeps y between initialY and initialY + 2, with a period of about 314 calls
        // (2π / 0.02). The counter belongs to each bat, so bats bob independently.
        Vector3 position = new Vector3(transform.position.x, Mathf.Sin(frameCount * 0.02f) + (initialY + 1.0f), transform.position.z);
        transform.position = position;
    }

}

/*
 * Enemy projectile whose lifetime is set by distance instead of time: Update replaces the base
 * duration timer and moves the bullet while its state is StateMove.
 */
using UnityEngine;

public class GameEnemyBullet : GameEnemyAttack
{

    public float speed;
    public float range;

    internal float moveVolume;

    public GameDefine.STATE_BULLET state;

    internal override void Update()
    {
        // 表示変換
        switch (state)
        {
            case GameDefine.STATE_BULLET.StateMove:
                Move();
                break;
            case GameDefine.STATE_BULLET.StateStop:
                break;
            default:
                break;
        }
    }

    internal override void Initialize()
    {
        // Replaces the base tag entirely, so bullets carry the bullet tag, not the melee attack
        // tag.
        gameObject.tag = GameDefine.TAG_GAME_ENEMY_BULLET;
    }

    internal virtual void Move()
    {
        // A pierce count of 0 destroys the bullet, but Destroy is deferred, so the move below
        // still runs for this frame.
        if (this.throughCount == 0)
        {
            Destroy(this.gameObject);
        }

        Vector3 position = this.transform.position;
        position += this.transform.right * speed * (-1);
        this.transform.position = position;

        // Distance is summed per frame. For example, speed 0.9 and range 10 reach 9.9 after 11
        // frames and 10.8 after 12, so the bullet is destroyed on the 12th move.
        moveVolume += speed;

        if (moveVolume >= range)
        {
            Destroy(this.gameObject);
        }
    }
}

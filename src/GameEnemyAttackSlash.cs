/*
 * Slash hitbox that runs its own motion and then removes itself, since its parent class has no
 * timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameEnemyAttackSlash : GameEnemyAttackNoDuration
{

    void Start()
    {
        // 初期処理
        Initialize();

        // Initialize runs first so the hitbox carries its tag before it starts moving.
        StartCoroutine(MoveSlash());
    }

    IEnumerator MoveSlash()
    {
        var position = transform.position;
        // Ten steps of 0.1 left and 0.2 up carry the slash 1 unit left and 2 units up. Each
        // WaitForSeconds lasts at least one frame, so the movement spans at least ten frames.
        for (int i = 0; i < 10; i++)
        {
            position += Vector3.left * 0.1f + Vector3.up * 0.2f;
            transform.position = position;
            yield return new WaitForSeconds(0.01f);
        }
        Destroy(gameObject);
    }

}

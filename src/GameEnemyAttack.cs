/*
 * Base melee hitbox for enemy attacks. Initialize tags the object so player-side collision code
 * can recognise it, and Update destroys it once duration seconds have accumulated. For example, a
 * duration of 0.5 removes it after about half a second, and a duration of 0 removes it on the
 * first frame.
 */
using UnityEngine;

public class GameEnemyAttack : MonoBehaviour
{
    public float duration;
    public float damageVolume;
    public GameObject hitEffect;

    float timeForDestroy;
    public int throughCount = 1;

    void Start()
    {
        // 初期処理
        Initialize();
    }

    internal virtual void Initialize()
    {
        gameObject.tag = GameDefine.TAG_GAME_ENEMY_ATTACK;
    }

    internal virtual void Update()
    {
        timeForDestroy += Time.deltaTime;
        if (timeForDestroy >= duration)
        {
            Destroy(gameObject);
        }
    }
}

/*
 * Drives a scrolling enemy through a per-frame state machine. Update dispatches on state to Move,
 * Attack, KickBack or Down, and ChangeEnemyState and ChangeEnemyBeforeState are where state,
 * timers and the starting animation change. SetParameter needs gameScene assigned first and scales
 * the master stats by stage level and size. Player bullets reaching OnTriggerEnter2D feed Damage,
 * which can start a knockback or the down state; Down then waits for its animation, reports the
 * kill through BeforeDestroy and destroys the object. Multi-frame attack coroutines started
 * through CoroutineCanPause freeze and resume along with the Stop and GameOver states.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameEnemyBase : MonoBehaviour
{
    public MstEnemy mstEnemy;
    public float moveSpeed;
    public float range;
    public float hp;
    public float hpMax;
    public float attackInterval;
    public float attack;

    /// <summary>
    /// Copied into each spawned GameEnemyAttack as its lifetime in seconds.
    /// </summary>
    internal float attackDuration = 0.5f;

    public GameScene gameScene;
    public GameObject shotPoint;

    public string enemyId = string.Empty;

    /// <summary>
    /// Starts at StateStand, which Update ignores, so the enemy stays idle until something calls
    /// ChangeEnemyState.
    /// </summary>
    internal GameDefine.STATE_ENEMY state;
    /// <summary>
    /// Holds the state to return to from Stop or GameOver, and the previous state otherwise.
    /// </summary>
    internal GameDefine.STATE_ENEMY beforeState;

    internal int layerMaskCharacter;
    internal GameObject gameObjectAttackEffect;
    internal AudioClip audioClipAttack;

    /// <summary>
    /// Damage accumulated since the last knockback; it is reset whenever a knockback starts.
    /// </summary>
    internal float damageForStateChange;
    internal float timeForAttack;
    internal float timeForMove;
    /// <summary>
    /// Set by subclass attack coroutines while a multi-frame attack runs; while true it blocks
    /// ShotRangeCheck and knockback.
    /// </summary>
    internal bool isAttack;

    internal string lastAttackWeapon = string.Empty;

    internal Animator animator;

    /// <summary>
    /// Holds the inner attack iterators that are still running, so they can be stopped and
    /// restarted as a group.
    /// </summary>
    internal List<IEnumerator> coroutineListForAttack = new List<IEnumerator>();

    void Start()
    {
        // 初期処理
        Initialize();
    }

    void Update()
    {
        // キャラクターの状態別処理
        switch (state)
        {
            case GameDefine.STATE_ENEMY.StateMove:
                Move();
                break;
            // Stop, GameClear, GameOver and the unlisted StateStand do no per-frame work.
            case GameDefine.STATE_ENEMY.StateStop:
                break;
            case GameDefine.STATE_ENEMY.StateAttack:
                Attack();
                break;
            case GameDefine.STATE_ENEMY.StateDamage:
                KickBack();
                break;
            case GameDefine.STATE_ENEMY.StateDown:
                Down();
                break;
            case GameDefine.STATE_ENEMY.StateGameClear:
                break;
            case GameDefine.STATE_ENEMY.StateGameOver:
                break;
            default:
                break;
        }
    }

    internal virtual void Initialize()
    {
        SetAnimator();

        // These literals must match GameDefine's LAYER_GAME_MAIN_CHARACTER and LAYER_GAME_SOLDIER.
        layerMaskCharacter = LayerMask.GetMask("GameMainCharacter", "GameSoldier");

        gameObject.tag = GameDefine.TAG_GAME_ENEMY;
        // The tag string is used as a layer name here, which works only while it equals
        // LAYER_GAME_ENEMY.
        gameObject.layer = LayerMask.NameToLayer(GameDefine.TAG_GAME_ENEMY);
    }

    internal virtual void BeforeDestroy()
    {
        // Without a scene, or once the stage has already ended, the kill is neither counted nor
        // allowed to trigger another clear.
        if (gameScene == null ||
            gameScene.state == GameDefine.STATE_GAME_SCENE.StateGameClear ||
            gameScene.state == GameDefine.STATE_GAME_SCENE.StateGameOver)
        {
            return;
        }

        gameScene.CountDefeatedEnemy(lastAttackWeapon, enemyId);

        gameScene.enemyNum--;

        // クリア条件が全滅の場合
        if (gameScene.gameResources.mstStage.clearKind == GameDefine.CLEAR_KIND_ALL_ENEMY_DESTROY)
        {
            // isEnemyPoped keeps an early kill from clearing the stage while enemies are still due
            // to appear; enemyNum reaching 0 or below then ends the stage.
            if (gameScene.isEnemyPoped && gameScene.enemyNum <= 0)
            {
                // ゲームクリア
                gameScene.GameClear();
            }
        }
    }

    internal virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == GameDefine.TAG_GAME_CHARACTER_BULLET)
        {
            // 当たり判定
            GameBullet gameBullet = collision.gameObject.GetComponent<GameBullet>();
            // The effect takes the bullet's x and y but the enemy's z, so it draws at the enemy's
            // depth, and parenting makes it follow the enemy.
            GameObject effect = Instantiate(gameBullet.hitEffect, new Vector3(gameBullet.transform.position.x, gameBullet.transform.position.y, transform.position.z), Quaternion.identity);
            effect.transform.parent = transform;
            // The pierce count drops before damage is applied, so a bullet with throughCount 1
            // still deals its full damage on this hit.
            gameBullet.throughCount--;

            // ダメージ処理
            Damage(gameBullet);

            // 貫通数が0以下の場合
            if (gameBullet.throughCount <= 0)
            {
                // Destroy takes effect only at the end of the frame, so zeroing the damage keeps
                // any further trigger from this bullet in the same frame from hurting another
                // enemy.
                gameBullet.damageVolume = 0;
                Destroy(collision.gameObject);
            }
        }
    }

    internal virtual void Move()
    {
        Vector3 position = transform.position;
        // The step is moveSpeed per frame, not scaled by deltaTime, so speed depends on frame
        // rate.
        position += transform.right * moveSpeed * (-1);
        transform.position = position;

        ShotRangeCheck();
    }

    internal virtual void Attack()
    {
        timeForAttack += Time.deltaTime;
        if (timeForAttack >= attackInterval)
        {
            // The spawned effect carries this enemy's attack value and lives for attackDuration;
            // the timer resets so the next one comes attackInterval seconds later.
            GameObject effect = Instantiate(gameObjectAttackEffect, shotPoint.transform.position, Quaternion.identity);
            gameScene.SetDrawingOrder(effect, transform.position.z);
            GameEnemyAttack gameEnemyAttack = effect.GetComponent<GameEnemyAttack>();
            gameEnemyAttack.damageVolume = attack;
            gameEnemyAttack.duration = attackDuration;
            timeForAttack = 0f;
        }

        // Rechecking every frame switches back to Move once no target is in range.
        ShotRangeCheck();
    }

    // ノックバック
    internal virtual void KickBack()
    {
        // Pushes the enemy right at half its move speed per frame for one second, then resumes
        // moving.
        timeForMove += Time.deltaTime;

        Vector3 position = transform.position;
        position += transform.right * moveSpeed * 0.5f;
        transform.position = position;

        if (timeForMove >= 1)
        {
            timeForMove = 0f;
            ChangeEnemyState(GameDefine.STATE_ENEMY.StateMove);
        }

    }

    internal virtual void Down()
    {
        AnimatorStateInfo animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
        // normalizedTime counts clip lengths, so the enemy is removed three clip lengths after
        // StateDown starts playing; until the animator has actually entered that state nothing
        // happens.
        if (animatorStateInfo.IsName(GameDefine.STATE_ENEMY.StateDown.ToString()))
        {
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 3)
            {
                BeforeDestroy();
                Destroy(gameObject);
            }
        }
    }

    internal void Damage(GameBullet gameBullet)
    {
        hp -= gameBullet.damageVolume;

        if (hp <= 0)
        {
            // 最後に攻撃した武器が設定されていない場合、攻撃の当たり判定オブジェクトに保持しているものを設定する
            if (lastAttackWeapon.Equals(string.Empty))
            {
                lastAttackWeapon = gameBullet.weaponId;
            }

            // ChangeEnemyState accepts Down even when already down, so a further lethal hit
            // restarts the down animation.
            ChangeEnemyState(GameDefine.STATE_ENEMY.StateDown);
        }
        else
        {
            // 最大HPの3分の1のダメージを受けるごとにノックバック
            damageForStateChange += gameBullet.damageVolume;

            // For example, with hpMax 90 the threshold is 30; hits of 12 sum to 12, 24 and then
            // 36, so the third hit starts a knockback and the 6 of overflow is discarded. No
            // knockback happens while isAttack is true, and the damage keeps accumulating until
            // one can.
            if (damageForStateChange >= hpMax / 3 && !isAttack)
            {
                ChangeEnemyState(GameDefine.STATE_ENEMY.StateDamage);
                damageForStateChange = 0f;
            }
        }
    }

    internal void ShotRangeCheck()
    {
        if (isAttack)
        {
            return;
        }

        // The debug ray runs range units leftwards from the enemy's x at height -2.4, the same
        // origin the Raycast uses. A hit on either character layer switches to Attack, and no hit
        // switches to Move. Because same-state changes are ignored, calling this every frame does
        // not restart animations.
        Debug.DrawRay(new Vector2(transform.position.x, -2.4f), Vector2.right * -range, Color.red);
        // Player レイヤーにヒットするかどうか
        if (Physics2D.Raycast(new Vector2(transform.position.x, -2.4f), Vector2.right, range * -1, layerMaskCharacter))
        {
            ChangeEnemyState(GameDefine.STATE_ENEMY.StateAttack);
        }
        else
        {
            ChangeEnemyState(GameDefine.STATE_ENEMY.StateMove);
        }
    }

    // 弾の生成
    internal void CreateBullet(GameObject gameObjectBullet, Vector3 position, float bulletAttack, float bulletSpeed, float bulletRange, int throughCount)
    {
        var bullet = Instantiate(gameObjectBullet, position, Quaternion.identity);
        GameEnemyBullet enemyBullet = bullet.GetComponent<GameEnemyBullet>();
        enemyBullet.damageVolume = bulletAttack;
        enemyBullet.speed = bulletSpeed;
        enemyBullet.range = bulletRange;
        enemyBullet.throughCount = throughCount;

        // The bullet's drawing order is set from the firing enemy's z so it layers with its
        // shooter.
        gameScene.SetDrawingOrder(bullet, transform.position.z);
    }

    internal IEnumerator CoroutineCanPause(IEnumerator coroutine)
    {
        // Keeping the inner iterator in the list lets ChangeEnemyState stop it and
        // ChangeEnemyBeforeState restart it. A restarted iterator continues after its last yield,
        // and the list entry is removed only once the wrapper finishes.
        coroutineListForAttack.Add(coroutine);
        yield return StartCoroutine(coroutine);
        coroutineListForAttack.Remove(coroutine);
    }

    /// <summary>
    /// キャラクターの状態ごとのはじめのアニメーションを再生する
    /// </summary>
    internal virtual void SetAnimationStart(GameDefine.STATE_ENEMY characterState)
    {
        // An enemy whose moveSpeed is exactly 0 plays the stand animation instead of the move
        // animation.
        if (characterState == GameDefine.STATE_ENEMY.StateMove && moveSpeed.Equals(0f))
        {
            animator.Play(GameDefine.STATE_ENEMY.StateStand.ToString());
        }
        else
        {
            animator.Play(characterState.ToString());
        }
    }

    #region public

    public void SetParameter(MstEnemy mstEnemy, MstStageEnemy mstStageEnemy)
    {
        this.mstEnemy = mstEnemy;
        // Size slows movement and shortens the attack interval by 25% per unit of bigScale above
        // 1, and widens the range by 50%. Attack and hp grow by 50% per unit of enemyLevel plus
        // bigScale minus 1. For example, bigScale 2 with enemyLevel 1 gives moveSpeed and
        // attackInterval x0.75, range x1.5, and attack and hp x2; bigScale 1 with level 0 keeps
        // every stat unchanged.
        this.moveSpeed = mstEnemy.moveSpeed * (1.0f - 0.25f * (mstStageEnemy.bigScale - 1.0f));
        this.range = mstEnemy.range * (1.0f + 0.5f * (mstStageEnemy.bigScale - 1.0f));
        this.attackInterval = mstEnemy.attackInterval * (1.0f - 0.25f * (mstStageEnemy.bigScale - 1.0f));

        this.attack = mstEnemy.attack * (1.0f + 0.5f * (mstStageEnemy.enemyLevel + mstStageEnemy.bigScale - 1.0f));
        this.hp = mstEnemy.hp * (1.0f + 0.5f * (mstStageEnemy.enemyLevel + mstStageEnemy.bigScale - 1.0f));
        this.hpMax = this.hp;

        this.enemyId = mstEnemy.enemyId;

        // サイズの変更
        transform.localScale = transform.localScale * mstStageEnemy.bigScale;
        // The enemy is lifted by 0.6 units per unit of bigScale above 1.
        transform.Translate(0f, (mstStageEnemy.bigScale - 1.0f) * 0.6f, 0f);

        // For enemy ids beginning with "002", dividing the box collider's offset and size by
        // bigScale cancels the enlarged localScale, so the collider keeps its unscaled world size.
        if (enemyId.Substring(0, 3) == "002" && mstStageEnemy.bigScale >= 0.05f)
        {
            var collider = transform.GetComponent<BoxCollider2D>();
            collider.offset = collider.offset / mstStageEnemy.bigScale;
            transform.GetComponent<BoxCollider2D>().size /= mstStageEnemy.bigScale;
        }

        // 攻撃時アニメーションの設定
        if (!mstEnemy.attackKind.Equals(string.Empty) && !mstEnemy.attackKind.Equals("-"))
        {
            // Empty or "-" means no effect or sound. Any other value is looked up in the
            // dictionary, and a key that is not there throws.
            this.gameObjectAttackEffect = gameScene.gameResources.dicGameObjectEnemyAttack[mstEnemy.attackKind];
        }

        // 攻撃時サウンドの設定
        if (!mstEnemy.attackSound.Equals(string.Empty) && !mstEnemy.attackSound.Equals("-"))
        {
            this.audioClipAttack = gameScene.gameResources.dicAudioClipSeAttack[mstEnemy.attackSound];
        }
    }

    // キャラクターの状態の切り替え
    public void ChangeEnemyState(GameDefine.STATE_ENEMY enemyState)
    {
        // 切り替える状態が倒す時ではない かつ もし現在の状態と変更する状態が等しい場合はreturn
        if (state != enemyState || (enemyState == GameDefine.STATE_ENEMY.StateDown))
        {
            switch (enemyState)
            {
                case GameDefine.STATE_ENEMY.StateStop:
                case GameDefine.STATE_ENEMY.StateGameOver:
                    // Stop and GameOver freeze the animator and the registered coroutines but keep
                    // the timers, so the attack timer carries on after a resume.
                    animator.speed = 0f;
                    foreach (var coroutine in coroutineListForAttack)
                    {
                        StopCoroutine(coroutine);
                    }
                    break;
                case GameDefine.STATE_ENEMY.StateDown:
                    // Down stops any running attack coroutine and then plays the down animation at
                    // normal speed.
                    foreach (var coroutine in coroutineListForAttack)
                    {
                        StopCoroutine(coroutine);
                    }
                    timeForAttack = 0f;
                    timeForMove = 0f;
                    animator.speed = 1f;
                    SetAnimationStart(enemyState);
                    break;
                default:
                    timeForAttack = 0f;
                    timeForMove = 0f;
                    animator.speed = 1f;
                    SetAnimationStart(enemyState);
                    break;
            }

            // While stopped, the requested state is only stored in beforeState, and
            // ChangeEnemyBeforeState applies it on resume; otherwise the old state is remembered
            // and the new one applied.
            if (state == GameDefine.STATE_ENEMY.StateStop)
            {
                beforeState = enemyState;
            }
            else
            {
                beforeState = state;
                state = enemyState;
            }
        }
    }

    // 停止前の状態に戻す
    public void ChangeEnemyBeforeState()
    {
        if (state == GameDefine.STATE_ENEMY.StateStop ||
            state == GameDefine.STATE_ENEMY.StateGameOver)
        {
            animator.speed = 1f;
            foreach (var coroutine in coroutineListForAttack)
            {
                // Restarting the same iterators continues each attack from where it was frozen.
                StartCoroutine(coroutine);
            }

            if (state == GameDefine.STATE_ENEMY.StateStop ||
                state == GameDefine.STATE_ENEMY.StateGameOver)
            {
                // The state is restored directly, without ChangeEnemyState, so timers and
                // animation are not reset.
                state = beforeState;
                beforeState = GameDefine.STATE_ENEMY.StateStop;
            }
        }
        else
        {
            // Outside Stop and GameOver, this swaps back to the previous state through the normal
            // path.
            ChangeEnemyState(beforeState);
        }
    }

    /// <summary>
    /// このクラスを継承した子クラスにAnimatorをセットする。
    /// このクラスを継承したコンポーネントはこのメソッドを最初に呼び出したいため
    /// Initialize等でのオーバーライドをせず必要に応じてオーバーライドすること。
    /// </summary>
    public void SetAnimator()
    {
        // The Animator is fetched only once, so calling this from both Initialize and an override
        // costs nothing extra.
        if (animator == null)
        {
            animator = this.gameObject.GetComponent<Animator>();
        }
    }

    #endregion
}

/*
 * Abstract base for the player's main character. It adds touch-flick movement, a timed
 * deadly-attack mode, temporary invincibility and the down/game-over sequence. Attack and Reload
 * both poll FlickSurveillance. A flick sets a one-second FlickMoveTime and a direction, which Move
 * uses up before facing right again. StartDeadlyAttack waits for the scene cut-in, then runs
 * DeadlyAttackCoroutine. While that runs, isDeadlyAttack makes Attack call the subclass
 * DeadlyAttack instead of the base attack. Invincibility lasts three seconds of non-stopped time
 * and is passed to base.Damage.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public abstract class GameMainCharacterBase : GameCharacterBase
{
    public float deadlyPower;
    public GameObject deadlyShadow;
    protected GameObject deadlyBullet;
    protected AudioClip deadlySe;
    /// <summary>
    /// Makes gameScene.MainCharacterDown run only on the first Down call.
    /// </summary>
    bool isDown;
    protected bool isDeadlyAttack;
    protected float deadlyDuration;
    /// <summary>
    /// +1 moves right, -1 moves left. Move multiplies moveSpeed by this value.
    /// </summary>
    float FlickMoveDirection = 1;
    float tapStartPosX;
    float FlickMoveTime;
    /// <summary>
    /// Copy of the loaded move speed. A left flick restores moveSpeed from it.
    /// </summary>
    float tempMoveSpeed;

    internal abstract void DeadlyAttack();

    internal override void Initialize()
    {

        base.Initialize();

        deadlyShadow.SetActive(false);

        // Set after base.Initialize, so these are the final tag and layer.
        tag = "GameMainCharacter";
        gameObject.layer = LayerMask.NameToLayer("GameMainCharacter");
    }

    internal virtual void ToGameOver()
    {

        ChangeCharacterState(GameDefine.STATE_CHARACTER.StateGameOver);
        if (gameScene != null) gameScene.GameOver();
    }

    internal override void Down()
    {

        if (!isDown)
        {
            gameScene.MainCharacterDown();
            isDown = true;
        }

        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);

        if (stateInfo.IsName(GameDefine.STATE_CHARACTER.StateDown.ToString()))
        {
            // normalizedTime counts loops, so game over comes once the Down state has run for
            // three clip lengths.
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 3) ToGameOver();
        }
    }

    internal override void KickBack()
    {
        if (timeForMove <= 0) gameScene.seManager.PlaySe(gameScene.gameResources.dicAudioClipVoiceMainCharacter["Damage"]);
        base.KickBack();
    }

    bool isInvincible;

    internal override void Damage(GameEnemyAttack gameEnemyAttack)
    {
        // In the tutorial, a hit that would take hp to 0 or below is ignored outright. For
        // example, hp 10 and damage 10 returns here.
        if (CommonObjectFind.GetCommonObjectFind().commonParameters.isTutorialTarget && hp - gameEnemyAttack.damageVolume <= 0) return;
        // Kept before base.Damage, which zeroes the attack's damage when its last pierce is spent.
        float damageVolume = gameEnemyAttack.damageVolume;
        base.Damage(gameEnemyAttack, isInvincible);
        // While invincible, the flick reset and the damage count are both skipped.
        if (isInvincible) return;
        // A hit that puts the character in the damage state cancels any flick. It faces right
        // again and FlickMoveTime is cleared.
        if (state == GameDefine.STATE_CHARACTER.StateDamage)
        {
            FlickMoveDirection = 1;
            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            FlickMoveTime = 0;
        }
        gameScene.CountDamage(damageVolume);
    }

    private IEnumerator PlayCutIn()
    {

        // The cut-in finishes before the shadow appears, and the shadow is hidden only after the
        // deadly coroutine ends.
        yield return StartCoroutine(gameScene.PlayCutIn());

        deadlyShadow.SetActive(true);

        yield return StartCoroutine(CoroutineCanPause(DeadlyAttackCoroutine()));

        deadlyShadow.SetActive(false);

    }

    public virtual void SetParameter(MstCharacter mstCharacter)
    {
        hp = gameScene.LoadMainCharacterParameter(mstCharacter.characterId, "001", mstCharacter.hp);
        // hpMax comes from the loaded hp, so the character starts at full health.
        hpMax = hp;
        attack = gameScene.LoadMainCharacterParameter(mstCharacter.characterId, "006", mstCharacter.attack);
        // tempMoveSpeed keeps this loaded speed so a left flick or ForceFlickMove can put
        // moveSpeed back.
        tempMoveSpeed = moveSpeed = gameScene.LoadMainCharacterParameter(mstCharacter.characterId, "007", mstCharacter.moveSpeed);
        range = gameScene.LoadMainCharacterParameter(mstCharacter.characterId, "008", mstCharacter.range);
        attackInterval = gameScene.LoadMainCharacterParameter(mstCharacter.characterId, "009", mstCharacter.attackInterval);
        reloadInterval = gameScene.LoadMainCharacterParameter(mstCharacter.characterId, "010",
                                                                                          mstCharacter.reloadInterval);
        // The loaded value is cast to int, so any fraction is dropped.
        attackCount = (int)gameScene.LoadMainCharacterParameter(mstCharacter.characterId, "011", mstCharacter.attackCount);
        bulletSpeed = gameScene.LoadMainCharacterParameter(mstCharacter.characterId, "012", mstCharacter.bulletSpeed);
        deadlyPower = gameScene.LoadMainCharacterParameter(mstCharacter.characterId, "004", mstCharacter.deadlyPower);

        seShot = gameScene.gameResources.dicAudioClipSeAttack[mstCharacter.bulletSound1];
        gameObjectBullet = gameScene.gameResources.dicGameObjectBullet[mstCharacter.bulletKind1];

        deadlyBullet = gameScene.gameResources.dicGameObjectBullet[mstCharacter.bulletKind2];
        deadlySe = gameScene.gameResources.dicAudioClipSeAttack[mstCharacter.bulletSound2];
    }

    public void StartInvincible()
    {
        StartCoroutine(ContinueInvincible());
    }

    public void StartDeadlyAttack()
    {
        StartCoroutine(PlayCutIn());

    }

    internal IEnumerator ContinueInvincible()
    {
        isInvincible = true;

        float invincibleTimeCount = 0;

        // Only time spent outside StateStop counts toward the 3 s. The alpha is 0.6 for the first
        // 0.1 s of each 0.2 s cycle and 0.75 for the rest, then it returns to 1.
        while (invincibleTimeCount <= 3)
        {

            if (state != GameDefine.STATE_CHARACTER.StateStop) invincibleTimeCount += Time.deltaTime;

            if (invincibleTimeCount % 0.2f <= 0.1f)
            {
                this.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.6f);
            }
            else
            {
                this.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.75f);
            }
            yield return null;
        }

        this.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        isInvincible = false;
    }

    internal IEnumerator DeadlyAttackCoroutine()
    {

        isDeadlyAttack = true;
        // Restarts the attack animation if the character is already attacking, so the deadly mode
        // starts at the beginning of an attack.
        if (state == GameDefine.STATE_CHARACTER.StateAttack) SetAnimationStart(GameDefine.STATE_CHARACTER.StateAttack);
        countForAttack = 0;
        timeForAttack = 0;
        float deadlyTimeCount = 0;
        // deadlyDuration counts only non-stopped time. The mode then waits until the character is
        // neither attacking nor stopped, so it ends between attacks.
        while (deadlyTimeCount <= deadlyDuration)
        {
            if (state != GameDefine.STATE_CHARACTER.StateStop) deadlyTimeCount += Time.deltaTime;
            yield return null;
        }
        while (state == GameDefine.STATE_CHARACTER.StateAttack || state == GameDefine.STATE_CHARACTER.StateStop) yield return null;
        isDeadlyAttack = false;
    }

    internal override void Attack()
    {
        FlickSurveillance();
        if (isDeadlyAttack) DeadlyAttack();
        else base.Attack();
    }

    public override void Move()
    {
        // The step is moveSpeed per call and is not scaled by deltaTime.
        transform.Translate(moveSpeed * FlickMoveDirection, 0, 0, Space.World);
        if (FlickMoveTime > 0)
        {
            FlickMoveTime -= Time.deltaTime;
            // A flick ends after one second, or early once the character's screen X is under 1/32
            // of the screen width (33.75 px on a 1080-wide screen).
            if (FlickMoveTime <= 0 || Camera.main.WorldToScreenPoint(transform.position).x < Screen.width / 32f)
            {
                FlickMoveDirection = 1;
                transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                FlickMoveTime = 0;
            }
        }
        else
        {
            // The range check runs only when no flick move is active.
            ShotRangeCheck();
        }
    }

    internal override void Reload()
    {
        FlickSurveillance();
        base.Reload();
    }
    public void FlickSurveillance()
    {
        // Draws the same 5-unit ray that the right-flick raycast below tests, 0.2 above the
        // character.
        Debug.DrawRay(new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z), Vector2.right * 5, Color.blue);
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
                tapStartPosX = Input.GetTouch(0).position.x;
        }
        if (Input.touchCount > 0)
        {
            //移動してフリックが終了したとき
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // Screen.width / 32 is integer division here, so a 1080-wide screen needs a swipe
                // over 33 px. A right flick also needs no enemy within 5 units to the right and
                // moveSpeed above 0.001. If those fail, a left swipe under -33 px still works,
                // provided the character is more than width/24 (45 px) from the left edge.
                float diff = Input.GetTouch(0).position.x - tapStartPosX;
                if (diff > Screen.width / 32
                    && !Physics2D.Raycast((Vector2)transform.position + Vector2.up * 0.2f, Vector2.right, 5, layerMaskGameEnemy) && moveSpeed > 0.001f)
                {
                    FlickMoveTime = 1;
                    FlickMoveDirection = 1;
                    transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                    ChangeCharacterState(GameDefine.STATE_CHARACTER.StateMove);
                }
                else
                {
                    if (diff < -Screen.width / 32)
                    {
                        if (Camera.main.WorldToScreenPoint(transform.position).x > Screen.width / 24f)
                        {
                            moveSpeed = tempMoveSpeed;
                            FlickMoveTime = 1;
                            FlickMoveDirection = -1;
                            transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                            ChangeCharacterState(GameDefine.STATE_CHARACTER.StateMove);
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Does the same as a left flick but skips the swipe and screen-edge checks.
    /// </summary>
    public void ForceFlickMove()
    {

        moveSpeed = tempMoveSpeed;
        FlickMoveTime = 1;
        FlickMoveDirection = -1;
        transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        ChangeCharacterState(GameDefine.STATE_CHARACTER.StateMove);
    }
}

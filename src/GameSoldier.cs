/*
 * Soldier unit built from a weapon master record. SetParameter sets the stats, spawns the gun
 * lined up on a reference point, adds an effect controller, and picks the shot sound and bullet.
 * SetAnimationStart moves the gun per animation state relative to the stored gunPosition. LevelUp
 * heals and, up to the tenth level-up, also raises attack. Damage counts a weapon destruction
 * once, when the soldier first goes down.
 */
using UnityEngine;
using System.Collections;

public class GameSoldier : GameCharacterBase
{
    internal MstWeapon mstWeapon;
    public int levelUpCount;
    public GameObject refPoint;
    public SpriteRenderer soldierObj;
    Vector3 gunPosition;

    GameObject gameObjectGun;

    /// <summary>
    /// An index other than 0–2 leaves the color unchanged.
    /// </summary>
    public void SetColor(int index)
    {
        switch (index)
        {
            case 0:
                soldierObj.color = Color.red;
                break;
            case 1:
                soldierObj.color = Color.cyan;
                break;
            case 2:
                soldierObj.color = Color.yellow;
                break;
        }
    }

    bool isInvincible;

    void CreateGun()
    {
        gameObjectGun = gameScene.gameResources.dicGameObjectWeapon[mstWeapon.weaponId];
        // The gun prefab must have children named RefPoint and ShotPoint. The gun is shifted so
        // its RefPoint lands on the soldier's refPoint. Then its local z is set to -0.001, and the
        // result is saved as gunPosition.
        gameObjectGun = Instantiate(gameObjectGun, transform);
        gameObjectGun.transform.parent = transform;
        GameObject refPointNextGun = gameObjectGun.transform.Find("RefPoint").gameObject;
        Vector3 difference = refPoint.transform.position - refPointNextGun.transform.position;
        gameObjectGun.transform.position += difference;
        gunPosition = gameObjectGun.transform.localPosition;
        gunPosition.z = -0.001f;
        gameObjectGun.transform.localPosition = gunPosition;
        shotPoint = gameObjectGun.transform.Find("ShotPoint").gameObject;
    }

    void SetEffectController()
    {
        GameObject gameObjectEffect = gameScene.gameResources.gameObjectEffectSoldier;
        // The effect is created at the soldier's position, then parented so it follows the
        // soldier.
        gameObjectEffect = Instantiate(gameObjectEffect, transform.position, Quaternion.identity);
        effectController = gameObjectEffect.GetComponent<EffectController>();
        gameObjectEffect.transform.parent = transform;
    }

    internal override void Initialize()
    {
        base.Initialize();

        tag = "GameSoldier";
        gameObject.layer = LayerMask.NameToLayer("GameSoldier");
    }

    internal override void SetBulletParameter(GameBullet gameBullet)
    {

        base.SetBulletParameter(gameBullet);

        gameBullet.weaponId = mstWeapon.weaponId;

    }

    internal override void SetAnimationStart(GameDefine.STATE_CHARACTER characterState)
    { 
        base.SetAnimationStart(characterState);
        // In Move, the gun is offset by animator id: "01" shifts it 0.1 right, and "02" shifts it
        // 0.04 left and 0.03 down. Damage and Down lift it 10 units. Any other state resets it to
        // gunPosition.
        if(characterState == GameDefine.STATE_CHARACTER.StateMove)
        {
            Vector3 temp = gunPosition;
            if (mstWeapon.animatorId == "01")
                temp += Vector3.right * 0.1f;
            else if (mstWeapon.animatorId == "02")
            {
                temp += Vector3.right * -0.04f;
                temp += Vector3.up * -0.03f;
            }
            gameObjectGun.transform.localPosition = temp;
        }
        else if (characterState == GameDefine.STATE_CHARACTER.StateDamage || characterState == GameDefine.STATE_CHARACTER.StateDown)
        {
            Vector3 temp = gunPosition;
            temp += Vector3.up * 10f;
            gameObjectGun.transform.localPosition = temp;
        }
        else
        {
            gameObjectGun.transform.localPosition = gunPosition;
        }
    }

    public virtual void SetParameter(MstWeapon mstWeapon,TblWeaponPossession tblWeaponPossession)
    {
        this.mstWeapon = mstWeapon;
        CommonFunction.GetSoldierParameter_ByWeaponLevel(mstWeapon, tblWeaponPossession, out hp, out attack, out reloadInterval);
        MstWeaponSuicideAttack mstWeaponSuicideAttack = CommonObjectFind.GetCommonObjectFind().mstData.mstWeaponSuicideAttack.Find
            (data => data.scenarioId == PlayerPrefs.GetInt("LastScenarioNumber") && data.chapterId == PlayerPrefs.GetInt("LastChapterNumber") && data.weaponId == mstWeapon.weaponId);
        // If a suicide-attack record matches the last scenario, chapter and this weapon, hp and
        // attack are scaled by 1.6.
        if (mstWeaponSuicideAttack != null)
        {
            hp *= 1.6f;
            attack *= 1.6f;
        }
        // The tutorial overrides hp, attack and reloadInterval with raw master values after the
        // 1.6 scaling, which undoes it.
        if (CommonObjectFind.GetCommonObjectFind().commonParameters.isTutorialTarget)
        {
            hp = mstWeapon.hp;
            attack = mstWeapon.attack;
            reloadInterval = mstWeapon.reloadInterval;
        }
        // hpMax is taken only after all the hp adjustments above.
        hpMax = hp;
        range = mstWeapon.range;
        attackInterval = mstWeapon.attackInterval;
        attackCount = mstWeapon.attackCount;
        bulletSpeed = mstWeapon.bulletSpeed;
        moveSpeed = mstWeapon.moveSpeed;
        throughCount = mstWeapon.throughCount;
        CreateGun();
        SetEffectController();
        seShot = gameScene.gameResources.dicAudioClipSeAttack[mstWeapon.bulletSound];
        gameObjectBullet = gameScene.gameResources.dicGameObjectBullet[mstWeapon.bulletKind];
    }

    public void LevelUp()
    {
        // Heals 30% of hpMax, capped at hpMax. For example, hpMax 100 and hp 80 gives 110, which
        // is capped to 100.
        levelUpCount++;
        hp += hpMax * 0.3f;
        if (hp > hpMax) hp = hpMax;

        // Level-ups 1 through 10 also raise attack by 10%, compounding to about 2.59× after ten.
        // From the eleventh on, only the heal and its effect play.
        if (levelUpCount > 10)
        {
            effectController.PlayEffect(GameDefine.EFFECT_SOLDIER.Heal);
        }
        else
        {
            effectController.PlayEffect(GameDefine.EFFECT_SOLDIER.PowerUpWithHeal);
            attack += attack * 0.1f;
        }
    }

    public override void SetAnimator()
    {
        base.SetAnimator();
        // Reads mstWeapon, so SetParameter must have run before this.
        animator.runtimeAnimatorController =
            gameScene.gameResources.dicAnimatorSoldier[mstWeapon.animatorId];
    }

    public void StartInvincible()
    {
        StartCoroutine(ContinueInvincible());
    }

    internal IEnumerator ContinueInvincible()
    {

        isInvincible = true;

        float invincibleTimeCount = 0;

        while (invincibleTimeCount <= 3)
        {

            if (state != GameDefine.STATE_CHARACTER.StateStop) invincibleTimeCount += Time.deltaTime;

            if(invincibleTimeCount % 0.2f <= 0.1f)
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

    internal override void Damage(GameEnemyAttack gameEnemyAttack)
    {
        // Captures whether the soldier was already down before the hit, so the count below happens
        // only on the transition.
        bool isDown = state == GameDefine.STATE_CHARACTER.StateDown;
        base.Damage(gameEnemyAttack, isInvincible);
        // 倒れた時に一度だけ、この武器の撃破された回数をカウント
        if (!isDown && state == GameDefine.STATE_CHARACTER.StateDown) gameScene.CountDestroyed(mstWeapon.weaponId);
    }
}

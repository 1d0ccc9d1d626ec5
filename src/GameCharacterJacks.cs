/*
 * Gives one main character a special attack that fires twice as many shots at half the interval,
 * alternating between two extra muzzle points, and uses its own animation while the special is
 * active. SetParameter derives the special's damage, interval and shot count from the base stats.
 * DeadlyAttack mirrors the base Attack loop with those values.
 */
using UnityEngine;

public class GameCharacterJacks : GameMainCharacterBase {
	public GameObject secondShotPoint;
	public GameObject thirdShotPoint;
	private float deadlyTimeAttack;
	private float deadlyAttackInterval;
	private float deadlyAttackCount;
	private bool checkShotPoint;

	public override void SetParameter (MstCharacter mstCharacter) {
		base.SetParameter (mstCharacter);
		this.deadlyDuration = 20;
		// For example, attack 10, deadlyPower 5, attackInterval 0.4 and attackCount 3 give 15
		// damage per shot, a 0.2 s interval and 6 shots per burst.
		this.deadlyTimeAttack = this.attack + this.deadlyPower;
		this.deadlyAttackInterval = this.attackInterval / 2;
		this.deadlyAttackCount = this.attackCount * 2;
	}

	/// <summary>
	/// 弾のパラメーターを変更する
	/// </summary>
	internal override void SetBulletParameter (GameBullet gameBullet) {
		base.SetBulletParameter(gameBullet);
		gameBullet.weaponId = "01003";
	}

	/// <summary>
	/// 必殺技用のアニメーションを適応する
	/// </summary>
	/// <param name="characterState">Character state.</param>
	internal override void SetAnimationStart (GameDefine.STATE_CHARACTER characterState) {
		// This only affects entering the attack state during the special; every other state uses
		// the base animation choice.
		if (this.isDeadlyAttack && characterState == GameDefine.STATE_CHARACTER.StateAttack) {
			animator.Play("StateDeadlyAttack");
		} else {
			base.SetAnimationStart(characterState);
		}
	}

	/// <summary>
	/// 必殺技攻撃開始
	/// </summary>
	internal override void DeadlyAttack () {
		this.timeForAttack += Time.deltaTime;
		this.attackTime += Time.deltaTime;

		if (this.timeForAttack >= this.deadlyAttackInterval) {
			GameObject bullet;
			// The flag flips on every shot, so shots alternate between the two points, starting at
			// the third point because the flag starts false.
			if (this.checkShotPoint) {
				bullet = (GameObject)Instantiate(deadlyBullet, secondShotPoint.transform.position, Quaternion.identity);
				this.checkShotPoint = false;
			} else {
				bullet = (GameObject)Instantiate(deadlyBullet, thirdShotPoint.transform.position, Quaternion.identity);
				this.checkShotPoint = true;
			}
			gameScene.seManager.PlaySe(this.deadlySe);
			this.gameScene.SetDrawingOrder(bullet, this.transform.position.z);
			GameBullet gameBullet = bullet.GetComponent<GameBullet>();
			// Base parameters are applied first so the bullet keeps this character's weaponId; the
			// damage is then overwritten with the special value.
			SetBulletParameter(gameBullet);
			gameBullet.damageVolume = this.deadlyTimeAttack;
			this.timeForAttack = 0;
			this.countForAttack++;
			if (this.countForAttack >= this.deadlyAttackCount) {
				this.countForAttack = 0;
				this.ChangeCharacterState(GameDefine.STATE_CHARACTER.StateReload);
				return;
			}
		}

		if (this.attackTime >= 0.5) {
			ShotRangeCheck();
		}
	}
}

/*
 * Gives another main character a special attack fired from its normal shot point at a slightly
 * shorter interval. Its bullets deal more damage, pierce twice, and fly 30% faster and 10%
 * farther. A burst still lasts attackCount shots before reloading.
 */
using UnityEngine;

public class GameCharacterPetro : GameMainCharacterBase {
	private float deadlyTimeAttack;
	private float deadlyAttackInterval;

	public override void SetParameter (MstCharacter mstCharacter) {
		base.SetParameter (mstCharacter);
		this.deadlyDuration = 15;
		this.deadlyTimeAttack = this.attack + this.deadlyPower;
		// For example, an attackInterval of 0.5 gives 0.45 s between special shots.
		this.deadlyAttackInterval = this.attackInterval * 0.9f;
	}

	/// <summary>
	/// 弾のパラメーターを変更する
	/// </summary>
	internal override void SetBulletParameter (GameBullet gameBullet) {
		base.SetBulletParameter(gameBullet);
		gameBullet.weaponId = "04005";
	}

	/// <summary>
	/// 必殺技攻撃開始
	/// </summary>
	internal override void DeadlyAttack () {
		this.timeForAttack += Time.deltaTime;
		this.attackTime += Time.deltaTime;

		if (this.timeForAttack >= this.deadlyAttackInterval) {
			GameObject bullet;
			bullet = (GameObject)Instantiate(deadlyBullet, shotPoint.transform.position, Quaternion.identity);
			gameScene.seManager.PlaySe(this.deadlySe);
			this.gameScene.SetDrawingOrder(bullet, this.transform.position.z);
			GameBullet gameBullet = bullet.GetComponent<GameBullet>();
			// Base parameters come first so the scaling below multiplies the character's own
			// values; for example, range 8 becomes 8.8 and bullet speed 2 becomes 2.6.
			SetBulletParameter(gameBullet);
			gameBullet.damageVolume = this.deadlyTimeAttack;
			gameBullet.throughCount = 2;
			gameBullet.range *= 1.1f;
			gameBullet.speed *= 1.3f;
			this.timeForAttack = 0;
			this.countForAttack++;
			if (this.countForAttack >= this.attackCount) {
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

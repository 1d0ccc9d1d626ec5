/*
 * Hawk boss that fires feather volleys and, every fifth attack, dives across the field. Attack
 * accumulates frame time, and each time it reaches attackInterval it starts one pausable
 * coroutine, with isAttack blocking overlaps. The dive arms a body hitbox, sweeps the hawk left
 * off the field, then drops it back into place from above.
 */
using UnityEngine;
using System.Collections;
public class GameEnemyBossHawk : GameEnemyBossBase {
	public GameObject bodyAttack;
	GameEnemyAttack gameEnemyAttack;

	//初期化
	internal override void Initialize(){
		//スーパクラスの初期化呼ぶ
		base.Initialize();

		// Caches the body hitbox component that BodyAttack arms.
		gameEnemyAttack = bodyAttack.GetComponent<GameEnemyAttack> ();
	}

	//攻撃
	internal override void Attack(){
		if(isAttack){
			return;
		}

		timeForAttack += Time.deltaTime;
		if (timeForAttack >= attackInterval) {
			timeForAttack = 0;

			// Counts 0 to 3 fire feathers and increment. At 4 the count resets and the dive runs,
			// giving four volleys per dive.
			if (attackCount >= 4) {
				attackCount = 0;
				StartCoroutine (CoroutineCanPause (BodyAttack ()));
			} else {
				attackCount++;
				StartCoroutine (CoroutineCanPause (ShotFeather ()));
			}
		}
		ShotRangeCheck ();
	}

	private IEnumerator ShotFeather(){
		isAttack = true;

		yield return GameFunction.PlayWaitStartAnimation (animator, "Attack0");
		while (!GameFunction.IsAnimationFinished (animator, "Attack0")) {
			yield return null;
		}

		Vector3 shotPosition;
		// Five feathers start 1.5 below the shot point and climb 0.3 each. Odd-index feathers
		// shift 0.5 left, which staggers the column.
		shotPosition = shotPoint.transform.position + Vector3.down * 1.5f;
		// 羽根発射
		for (int i = 0; i < 5; i++) {
			CreateBullet (gameObjectAttackEffect1, shotPosition + Vector3.left * (i % 2) * 0.5f, attack, 0.3f, range + 10, 1);
			shotPosition += Vector3.up * 0.3f;
			gameScene.seManager.PlaySe (audioClipAttack1);
			yield return new WaitForSeconds (0.01f);
		}
		yield return GameFunction.PlayWaitStartAnimation (animator, "Attack1");

		while (!GameFunction.IsAnimationFinished (animator, "Attack1")) {
			yield return null;
		}


		animator.Play (GameDefine.STATE_ENEMY.StateAttack.ToString ());
		timeForAttack = 0;
		isAttack = false;
	}

	private IEnumerator BodyAttack(){
		isAttack = true;

		// The dive hits for ten times the attack value and can pass through ten targets.
		gameEnemyAttack.damageVolume = attack * 10;
		gameEnemyAttack.throughCount = 10;
		gameEnemyAttack.tag = GameDefine.TAG_GAME_ENEMY_ATTACK;

		yield return GameFunction.PlayWaitStartAnimation (animator, "Attack2");

		while (!GameFunction.IsAnimationFinished (animator, "Attack2")) {
			yield return null;
		}

		gameScene.seManager.PlaySe (audioClipAttack2);
		animator.Play ("Attack3");
		Vector3 nowPosition =  gameObject.transform.position;
		// A non-stage boss returns at x 57.5. A stage boss returns where it started.
		if (!isStageBoss) {
			nowPosition.x = 57.5f;
		}
		// Moves 0.5 left per step until x is at or below -10.
		while (gameObject.transform.position.x > -10f) {
			gameObject.transform.position += Vector3.left * 0.5f;
			yield return new WaitForSeconds (0.01f);	
		}
		animator.Play (GameDefine.STATE_ENEMY.StateAttack.ToString ());
		// Reappears 12 units above the return point and descends 0.05 per step, about 240 steps.
		// It then snaps exactly onto the point to absorb float drift.
		gameObject.transform.position = nowPosition + Vector3.up * 12;
		while (gameObject.transform.position.y > nowPosition.y) {
			gameObject.transform.position += Vector3.down * 0.05f;
			yield return new WaitForSeconds (0.01f);	
		}
		gameObject.transform.position = nowPosition;

		timeForAttack = 0;
		isAttack = false;
	}

}
